/*
 * Fetches a plain-text news headline over HTTP when the scene starts and shows the raw response in
 * the headline label. Its click handlers load scene index 1 or open external pages in the browser.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonListener : MonoBehaviour {
    public Text headline;
    string URLDB = "http://news-feed.example/dpc_news/textnews.php";
    // Use this for initialization
    void Start() {
        StartCoroutine(LoadData());

    }

    // Update is called once per frame
    void Update() {

    }

    public void onClickDPC() {
        SceneManager.LoadScene(1);
    }

    public void onClickSuperPoker() {
        Application.OpenURL("http://superpoker.example");
    }

    public void onClickNews() {
        Application.OpenURL("http://news.example");
    }

    IEnumerator LoadData() {
        WWW textDB;
        textDB = new WWW(URLDB);
        // Yielding the WWW object suspends the coroutine until the download ends, so text and
        // error are read only once it is complete.
        yield return textDB;
        print(textDB.text);
        if (textDB.error == null) {
            string val = textDB.text;
            print(val);
            headline.text = val;
        } else {
            print("Error conn : " + textDB.error);
        }
    }

 
}
