/*
 * Pulls a pickup toward the player. Each LateUpdate the pickup measures its distance to the
 * player; once close enough it latches isFollow and eases toward the player every frame after
 * that. InitState clears isFollow for a fresh start. Any linked effect is dragged along with it.
 */
using UnityEngine;

public class PropHaveMagnet : MonoBehaviour {

    private GameObject yZ;
    private bool isFollow;
    private bool isCoins;

	
	/// <summary>
	/// Reads linkedEffect from Prop_jinBiStarAnimation, so that component's InitState must run
	/// before this one. Otherwise yZ gets a null or stale effect.
	/// </summary>
	public void InitState()
    {
        isFollow = false;
        if (gameObject.GetComponent<Prop_jinBiStarAnimation>())
        {
            yZ = gameObject.GetComponent<Prop_jinBiStarAnimation>().linkedEffect;
            
        }
        else
        {
            yZ = null;
        }

        // Only pooled coin clones match this name. isCoins is never set back to false here.
        if (gameObject.name == BaseConfigs.PHYSICSTYPE_JINBI)
        {
            isCoins = true;
        }
    }


	// Update is called once per frame
	void LateUpdate () {
		if(Singleton<BaseConfigs>.GetInstance().player_gameObject == null)
        {
            return;
        }

        if (Singleton<BaseConfigs>.GetInstance().isCanMagnet)
        {
            if (!isFollow)
            {
                if (isCoins)
                {
                    // With the magnet on, coins are caught from 2 units away; every other pickup
                    // still needs 0.6.
                    if (Vector3.Distance(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position, transform.position) < 2)
                    {
                        isFollow = true;
                    }
                }
                else
                {
                    if (Vector3.Distance(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position, transform.position) < 0.6f)
                    {
                        isFollow = true;
                    }
                }

            }
            else
            {
                // The Lerp factor is 5 * deltaTime. At 60 fps that is about 0.083, so each frame
                // closes roughly 8% of the remaining gap, slowing as the pickup nears the player.
                transform.position = Vector3.Lerp(transform.position, Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position, 5 * Time.deltaTime);
                if (yZ != null)
                {
                    // Keeps the effect 0.35 units below the pickup, with z forced to 0.
                    yZ.transform.position = new Vector3(transform.position.x, transform.position.y - 0.35f, 0);
                }
            }
        }
        else
        {
            if (!isFollow)
            {
                if (Vector3.Distance(Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position, transform.position) < 0.6f)
                {
                    isFollow = true;
                }
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, Singleton<BaseConfigs>.GetInstance().player_gameObject.transform.position, 5 * Time.deltaTime);
                if (yZ != null)
                {
                    yZ.transform.position = new Vector3(transform.position.x, transform.position.y - 0.35f, 0);
                }
            }
        }
    }
}
