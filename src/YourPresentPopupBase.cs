/*
 * Fills a reward popup from a YourPresentPopupData and grants its rewards. SetData stores the data
 * and fills the reward icon, the image and the title and description texts from named children; it
 * runs again whenever the orientation listener reports the popup visible. Purchase adds every
 * reward item to the local profile. LaunchIcons then flies copies of the award icons away, and a
 * coroutine waits for every flyer and UI animation to end. After that it returns to the previous
 * page, fires GotItEvent, saves the inventory and restores interaction.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class YourPresentPopupBase : MonoBehaviour, IOrientationUpdateListener
{
    protected YourPresentPopupData mData;

    public virtual void SetData(YourPresentPopupData data)
    {
        // Null data is ignored and earlier content is kept, so OrientationChanged can call SetData
        // before any data has been set.
        if (data == null) { return; }
        mData = data;
        FillRewardElements();
        FillImage();
        FillTextElements();
    }

    protected void FillRewardElements()
    {
        ItemSprites itemSprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites");
        var sprites = itemSprites.Sprites;

        Transform awardHolder = transform.FindDeepChild("AwardContainer", false);

        // Every child of AwardContainer is reactivated, undoing the hiding done in LaunchIcons.
        foreach (Transform child in awardHolder)
        {
            child.gameObject.SetActive(true);
        }
        Transform awardItem = transform.FindDeepChild("AwardItem", false);
        if (awardItem)
        {
            Transform crateImage = awardItem.Find("Icon");

            // Only the first reward item is shown; its sprite is matched by ItemID in the
            // RewardItemSprites list.
            if (mData.RewardItems.Length > 0)
            {
                InventoryItemInfo info = mData.RewardItems[0];

                Image crateSprite = crateImage.GetComponent<Image>();
                var finalsprite = sprites.FirstOrDefault(x => x.ItemID == info.ItemID);
                if (crateSprite)
                    crateSprite.sprite = finalsprite.SpriteRef;

                TMPro.TextMeshProUGUI label = awardItem.GetComponentInChildren<TextMeshProUGUI>();
                if (label)
                    label.text = info.Count.ToString();
            }
        }
    }

    protected void FillImage()
    {
        Transform imageParent = transform.FindDeepChild("ImageParent", false);
        if (imageParent)
        {
            // Old image instances are destroyed before a new one is placed, so repeated SetData
            // calls leave a single copy.
            foreach (Transform child in imageParent)
            {
                Destroy(child.gameObject);
            }
        }

        if (imageParent && mData.PopupImage)
        {
            GameObject image = Instantiate(mData.PopupImage, imageParent);
            image.transform.localRotation = Quaternion.identity;
            image.transform.localPosition = Vector3.zero;
        }
    }

    protected virtual void FillTextElements()
    {
        Transform title = transform.FindDeepChild("TitleText", false);
        if (title)
        {
            TMPro.TextMeshProUGUI str = title.GetComponent<TMPro.TextMeshProUGUI>();
            if (str)
            {
                // The title is the two localized parts joined with no separator.
                str.text = mData.PopupTitle1.GetText() + mData.PopupTitle2.GetText();
            }
        }

        title = transform.FindDeepChild("DescriptionText", false);
        if (title)
        {
            TMPro.TextMeshProUGUI str = title.GetComponent<TMPro.TextMeshProUGUI>();
            if (str)
            {
                str.text = mData.PopupDescription.GetText();
            }
        }
    }

    public virtual void Purchase()
    {
        // Skipped without data or while a UI animation runs, so a tap during a transition grants
        // nothing.
        if (!mData || CPanel.uiAnimation > 0)
            return;

        foreach (var item in mData.RewardItems)
        {
            // Counts are added to the amount already in the profile; for example, 3 owned plus a
            // reward of 2 gives 5.
            ProfileAssistant.main.RealLocalProfile[item.ItemID] += item.Count;
            ProfileAssistant.main.RealLocalProfile.inventoryItemsActivator.ActivateExistanceItem(item.ItemID);
        }

        LaunchIcons();
    }

    void LaunchIcons()
    {
        UIAssistant.EnableButtons(this, false);
        ZXInteraction.SetGlobalInteraction(false, false);
        Transform awardHolder = transform.FindDeepChild("AwardContainer", false);
        FlyerTarget[] flyers = awardHolder.GetComponentsInChildren<FlyerTarget>();
        foreach (var item in flyers)
        {
            // Each award icon is copied under the popup and given a flyer, and the original icon
            // is hidden. The copy's inventory value comes from the reward item whose ID matches
            // the flyer's inventory name; if none matches, the flyer keeps its default value.
            GameObject flyercopy = GameObject.Instantiate(item.gameObject, this.transform);
            IconFlyer flyer = flyercopy.AddComponent<IconUIFlyer>();
            flyer.transform.position = item.transform.position;
            flyer.transform.localScale = item.transform.localScale;

            flyer.core = flyer.gameObject;
            flyer.flyerType = item.flyerType;
            flyer.inventoryName = item.name.ToLower();
            flyer.flyerSource = item;
            flyer.ScaleInApproaching = false;

            flyer.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
            string itemName = flyer.GetInventoryName();
            var rewardedItem = mData.RewardItems.FirstOrDefault(x => x.ItemID == itemName);
            if (rewardedItem != null)
            {
                flyer.inventoryValue = rewardedItem.Count;
            }
            item.gameObject.SetActive(false);
            flyer.LaunchStraight(0f, null);
        }

        StartCoroutine(CloseAfterDelayCoroutine());
    }

    private System.Collections.IEnumerator CloseAfterDelayCoroutine()
    {
        // Waits while any flyer is still in flight or a UI animation is running.
        while (IconFlyer.FlyerCount > 0 || CPanel.uiAnimation > 0)
            yield return 0;

        UIAssistant.EnableButtons(this, true);
        UIAssistant.main.ShowPreviousPage();

        if (mData.GotItEvent != null)
            mData.GotItEvent.Invoke();

        // The inventory is saved only after the flights finish, reflecting the profile changes
        // Purchase made.
        ProfileAssistant.main.SaveUserInventory();
        ZXInteraction.SetGlobalInteraction(true, false);
    }

    public void OrientationChanged(bool visible)
    {
        if (visible)
        {
            SetData(mData);
        }
    }
}
