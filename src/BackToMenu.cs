/*
 * Waits three seconds after the scene starts, then loads build index zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

public sealed class BackToMenu : MonoBehaviour
{
    async private void Start()
    {
        await Task.Delay(3000);
        SceneManager.LoadScene(0);
    }
}
