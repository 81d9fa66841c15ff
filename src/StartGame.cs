/*
 * On start, resets the time scale, writes then reads the save file, and wires five buttons. Each
 * button stores its level number in GameData.GameLevel and loads the wuxia scene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartGame : MonoBehaviour
{
    public Button _level1;
    public Button _level2;
    public Button _level3;
    public Button _level4;
    public Button _level5;
    // Start is called before the first frame update
    void Start()
    {
        // A timeScale left at 0 would freeze the scene.
        Time.timeScale = 1f;
        // This order matters: SetGameData creates the save file with defaults on first launch, and
        // GetGameData opens it without checking it exists.
        GameData.SetGameData("123","123");
        GameData.GetGameData();
      
        _level1.onClick.AddListener(delegate () {
           GameData.GameLevel = 1;
           SceneManager.LoadSceneAsync("wuxia");
            
        });
        _level2.onClick.AddListener(delegate () {
            GameData.GameLevel = 2;
            SceneManager.LoadSceneAsync("wuxia");

        });
        _level3.onClick.AddListener(delegate () {
            GameData.GameLevel = 3;
            SceneManager.LoadSceneAsync("wuxia");

        });
        _level4.onClick.AddListener(delegate () {
            GameData.GameLevel = 4;
            SceneManager.LoadSceneAsync("wuxia");

        });
        _level5.onClick.AddListener(delegate () {
            GameData.GameLevel = 5;
            SceneManager.LoadSceneAsync("wuxia");

        });
    }
}
