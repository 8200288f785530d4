/*
 * Spawns pooled particle effects. CreatEffect loads the prefab "Effect/" plus the given name from
 * Resources, for example EAT_JINBI becomes "Effect/MagicNovaYellow". It places the instance under
 * "EffectList" and plays the first ParticleSystem found in its children.
 */
using UnityEngine;

public class EffectManage : MonoSingleton<EffectManage>
{
    public const string EAT_JINBI = "MagicNovaYellow";
    public const string EAT_POINT = "MagicNovaYellow_point";

    public const string HUOPAO_BULLET_BOOM = "TallExplosionFire";

    private GameObject effObj;
    private Transform effectParent;

    private void Awake()
    {
        effectParent = GameObject.Find("EffectList").transform;
    }

    public void CreatEffect(string _effectPath,Vector3 _pos)
    {
        effObj = MonoSingleton<Pool>.GetInstance().Creat(Resources.Load("Effect/" + _effectPath) as GameObject, _pos, effectParent);
        effObj.GetComponentInChildren<ParticleSystem>().Play();
    }
}
