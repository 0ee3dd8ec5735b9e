using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startjb : MonoBehaviour {

    public Text maxgrade;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Reads the best score that luoji saves under maxGrade, every frame.
        maxgrade.text = PlayerPrefs.GetInt("maxGrade").ToString();
	}

    public void Strt()
    {
        SceneManager.LoadScene("001");
    }
    public void Jiaocsc()
    {
        SceneManager.LoadScene("002");
    }
    public void Exit()
    {
        Application.Quit();
    }
}
