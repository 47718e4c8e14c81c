using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Opens levels up to a number: in the profile at once, then on the map's buttons one by one.
/// </summary>
public class OpenLevelHelper : MonoBehaviour
{
    public void OpenLevelsInRealProfile(int to)
    {
        ProfileAssistant.main.RealLocalProfile.last_open_level = to;
    }

    public void OpenLevels(int to, Animator animator)
    {
        StartCoroutine(OpenLevelsCoroutine(to, animator));
    }

    IEnumerator OpenLevelsCoroutine(int to, Animator animator)
    {
        // Input is held until the levels are open (taken again, as the gift popup gives it back after
        // its GotItEvent); they open once the pages and the character are back.
        ZXInteraction.SetGlobalInteraction(false, false);
        while (CPanel.uiAnimation > 0 || (animator && animator.GetCurrentAnimatorStateInfo(0).IsTag("FromWindow")))
        {
            yield return null;
        }
        foreach (var button in LevelMap.main.levelButtons.Where(x => x.path == 0 && x.levelNumber <= to && x.Lock.activeSelf))
        {
            bool arrived = false;
            LevelMap.main.GoToTarget(button.transform, -1, () => arrived = true);
            while (!arrived)
            {
                yield return null;
            }
            button.Lock.SetActive(false);
        }
        MapEventAssistant.main.RemoveEvent(MapEventNames.OpenLevels);
        ZXInteraction.SetGlobalInteraction(true, false);
    }
}
