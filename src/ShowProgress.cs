/*
 * Loads the scene named in BaseConfigs asynchronously and shows a percentage that climbs one point
 * per frame toward the real load progress. Scene activation is held back until the counter reaches
 * 100%, so the switch comes only after the text finishes counting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShowProgress : MonoBehaviour
{
    private AsyncOperation async = null;
    private float progress;
    private Text tex_progress;                            //滑动显示进度条百分比
    private void Awake()
    {
        tex_progress = transform.Find("Tex_progress").GetComponent<Text>();
        tex_progress.fontSize = 50;
    }
    void Start()
    {
        // The counter text is found in Awake, so it is ready before this coroutine first writes to
        // it.
        StartCoroutine(StartLoadingScene());
    }
    IEnumerator StartLoadingScene()
    {
        int displayProgress = 0;
        int toProgress = 0;

        async = SceneManager.LoadSceneAsync(BaseConfigs.GetInstance().SCENE_PANELNAME_TO);  //加载目标场景
        // While activation is off, Unity holds progress at 0.9, so the loop below waits for 0.9
        // rather than 1.
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            // A progress of 0.45 gives 45. The inner loop then steps the display up by 1% per
            // frame, which smooths any jump in the real value.
            toProgress = (int)(async.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                tex_progress.text = displayProgress + "%";
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        // Once loading pauses at 0.9, the display counts on from about 90 to 100 before the scene
        // is allowed to activate.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            tex_progress.text = displayProgress + "%";
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
    }
}
