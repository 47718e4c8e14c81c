using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a map object's tutorials, each once: the child of that name shows for a while.
/// </summary>
public class CallMapTutorial : MonoBehaviour
{
    public float ShowTime = 3;

    public bool CanShowTutorial(string id)
    {
        return !ProfileAssistant.main.RealLocalProfile.tutorials.Contains(id);
    }

    public void OpenMapObjTutorial(string id)
    {
        ProfileAssistant.main.RealLocalProfile.tutorials.Add(id);
        StartCoroutine(ShowCoroutine(transform.Find(id).gameObject));
    }

    IEnumerator ShowCoroutine(GameObject tutorial)
    {
        tutorial.SetActive(true);
        yield return new WaitForSeconds(ShowTime);
        tutorial.SetActive(false);
    }
}
