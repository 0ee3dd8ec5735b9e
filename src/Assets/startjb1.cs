/*
 * Returns to the start scene when its Menu method is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startjb1 : MonoBehaviour {

    public void Menu()
    {
        SceneManager.LoadScene("start");
    }
}
