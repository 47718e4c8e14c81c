using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message over a building; it hides after a while and tells the building.
/// </summary>
public class DialogCloud : MonoBehaviour
{
    public float ShowTime = 3;

    public void Show(DialogCloudInfo info, Action<DialogCloud> onHidden)
    {
        GetComponentInChildren<Text>().text = info.Message;
        StartCoroutine(HideCoroutine(onHidden));
    }

    IEnumerator HideCoroutine(Action<DialogCloud> onHidden)
    {
        yield return new WaitForSeconds(ShowTime);
        Destroy(gameObject);
        onHidden(this);
    }
}

public class DialogCloudInfo
{
    public string Message;
}
