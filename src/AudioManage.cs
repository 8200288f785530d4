/*
 * Plays sounds as pooled instances of prefabs. The constants are Resources paths to those prefabs.
 * Each PlaySound takes an instance from Pool, parents it under the scene object "AudioSourceList"
 * that Awake looks up, and plays it. InitSoundVoice later sets every child's volume to match the
 * saved sound setting.
 */
using UnityEngine;

public class AudioManage : MonoSingleton<AudioManage>
{
    public const string HUOPAO = "Prefab/Sound/HuoPao";
    public const string SOUND_MONEY = "Prefab/Sound/Sound_money";
    public const string SOUND_EATSTAR = "Prefab/Sound/EatStar";
    public const string SOUND_HIT5015 = "Prefab/Sound/Hit5015";
    public const string SOUND_USESHIELD = "Prefab/Sound/UseShield";
    public const string SOUND_PDIE = "Prefab/Sound/DieSound";
    public const string SOUND_PDIE_HAN = "Prefab/Sound/DieSound_han";
    public const string SOUND_BGM = "Prefab/Sound/bgm";
    public const string SOUND_GETSTAR1 = "Prefab/Sound/UIGetStar_1";
    public const string SOUND_GETSTAR2 = "Prefab/Sound/UIGetStar_2";
    public const string SOUND_GETSTAR3 = "Prefab/Sound/UIGetStar_3";
    public const string SOUND_LUCKDRAWBGM = "Prefab/Sound/LuckDrawBgm";
    public const string SOUND_CONGRATULATION = "Prefab/Sound/Congratulation";
    public const string SOUND_SUCCESS = "Prefab/Sound/Success";
    public const string SOUND_DIEPANEL = "Prefab/Sound/DiePanel";
    public const string SOUND_CLICKBTN = "Prefab/Sound/ClickBtn";


    public const string GAMESCENE_PARENTTRAS = "AudioSourceList";
    private Transform audioSourceTras;

    private GameObject _audioClipObj;

    private void Awake()
    {
        // The scene must contain an object with this name, or Awake throws.
        audioSourceTras = GameObject.Find(GAMESCENE_PARENTTRAS).transform;

    }
    public void PlaySound(string _soundPath, string _parentPath = "")
    {
        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 1)
        {
            _audioClipObj = MonoSingleton<Pool>.GetInstance().Creat(Resources.Load<GameObject>(_soundPath), Vector3.zero, audioSourceTras);
            _audioClipObj.GetComponent<AudioSource>().Play();
        }
        else
        {
            // With sound off, only the background music is created. It plays at volume 0, so
            // InitSoundVoice can unmute it later without restarting it.
            if (_soundPath == SOUND_BGM)
            {
                _audioClipObj = MonoSingleton<Pool>.GetInstance().Creat(Resources.Load<GameObject>(_soundPath), Vector3.zero, audioSourceTras);
                _audioClipObj.GetComponent<AudioSource>().Play();
                _audioClipObj.GetComponent<AudioSource>().volume = 0;
            }
        }
    }

    public void InitSoundVoice()
    {
        // Skips the loops when there is no parent or no pooled sounds yet. Every child is assumed
        // to carry an AudioSource.
        if (audioSourceTras != null && audioSourceTras.childCount > 0)
        {
            if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 1)
            {
                for (int i = 0; i < audioSourceTras.childCount; i++)
                {
                    audioSourceTras.GetChild(i).GetComponent<AudioSource>().volume = 1;
                }
            }
            else
            {
                for (int i = 0; i < audioSourceTras.childCount; i++)
                {
                    audioSourceTras.GetChild(i).GetComponent<AudioSource>().volume = 0;
                }
            }
        }
    }
}
