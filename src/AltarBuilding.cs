/*
 * Runs a map character building through numbered states kept in the player profile: 0 unavailable,
 * 1 visible, 2 rewards collected, 4 or 5 after its level is finished (5 only with a chest), and -1
 * done or deactivated. Initialize and CheckState move the state forward from the profile's current
 * and last open levels, copy each change into RealLocalProfile.buildings, and queue camera events
 * through MapEventAssistant. OnClick raises a UnityEvent chosen by state, and the Show*Popup
 * methods move the camera to the building before opening a UI page and passing it this building.
 * Coroutines wait on animator state tags or on CPanel.uiAnimation, so animation triggers fire in
 * order after UI animations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;
using Object = UnityEngine.Object;

public class AltarBuilding : Building
{
	/// <summary>
	/// When Number is above zero and this level's profile Stage becomes positive while the state is
	/// 1, the building hides and goes to -1. In state 0 it also keeps the colliders off.
	/// </summary>
	public LevelNumberInfo LevelToDeactivate;
	/// <summary>
	/// TryOpenLevels does nothing unless this is greater than the profile's last_open_level.
	/// </summary>
	public int OpenLevelsTo;
	/// <summary>
	/// Passed to ParseRewards when Initialize finds a state above 0, and when CheckState raises
	/// state 0 to 1 with VisibleAfterActivate.
	/// </summary>
	public string[] RewardLevels;
	/// <summary>
	/// Path picks the world level list and Number picks the level within it in ShowPlayLevelPopup.
	/// </summary>
	public LevelNumberInfo PlayLevelNumber;
	/// <summary>
	/// When set, LevelFinished stores state 5 instead of 4, and CreateVisualObject shows this
	/// prefab for states 5 and above.
	/// </summary>
	public GameObject ChestPrefab;
	public GameObject QuestRewardForPopup;

	public UnityEngine.Events.UnityEvent VisibleModeEvent;
	public UnityEngine.Events.UnityEvent GetAwardEvent;
	public UnityEngine.Events.UnityEvent UnlockModeEvent;

	/// <summary>
	/// Set only by ShowAppearing in state 1, it makes GetMessageForCloud return the unlocked text.
	/// OnClick clears it in states 0 and 1, so that text is shown once.
	/// </summary>
	private bool	mShowFirstCloud;
	/// <summary>
	/// Set when InitState raises state 0 to 1 at load. CheckState uses it once to queue the
	/// appearing camera event that InitState does not queue.
	/// </summary>
	private bool	mFirstVisible;
	
	public override void Initialize(bool needCreateObject = true)
	{
		base.Initialize(needCreateObject);

		if (mState != -1) // building is not Done
		{
			InitState();
			if (State > 0)
			{
				ParseRewards(RewardLevels);
			}
		}

		// Runs for done buildings too, where state -1 turns the colliders off.
		EnableColliders(State);
	}
		
	protected override void EnableColliders(int state)
	{
		// In state 0, colliders stay off if the building has a deactivation level or appears only
		// after activation. Otherwise they are on for every state except -1. For example, state 0
		// with neither setting leads to EnableColliders(true).
		if (state == 0 && LevelToDeactivate.Number > 0)
		{
			EnableColliders(false);
			return;
		}

		if (state == 0 && VisibleAfterActivate)
		{
			EnableColliders(false);
			return;
		}
		
		EnableColliders(state != -1);
	}

	protected override void CreateVisualObject(bool needCreate)
	{
		if (!needCreate) return;

		// The existing animated child is destroyed first, so a rebuilt visual does not stack on
		// the old one.
		Animator animator = GetComponentInChildren<Animator>();
		if (animator)
		{
			Destroy(animator.gameObject);
		}
		
		// Negative states create no visual. States 0 to 4 use BuildingPrefab.
		if (State >= 5)
		{
			if (ChestPrefab)
				InstantiateVisualObject(ChestPrefab);
			else
				InstantiateVisualObject(BuildingPrefab);
		}
		else
		if (State >= 0)
		{
			InstantiateVisualObject(BuildingPrefab);
		}		
	}

	
	public override DialogCloudInfo GetMessageForCloud()
	{
		if (State == 0)
		{
			return new DialogCloudInfo{Message = CloudMessage_Unavailable.GetText()};
		}
		
		if (State == 2 && mShowFirstCloud && CloudMessage_Unlocked.Enabled)
		{
			return new DialogCloudInfo{Message = CloudMessage_Unlocked.GetText()};
		} 
		
		if (State == 1 && mShowFirstCloud && CloudMessage_Unlocked.Enabled)
		{
			return new DialogCloudInfo{Message = CloudMessage_Unlocked.GetText()};
		} 
		
		// Counts only path 0 rewards not yet collected. For example, uncollected rewards on levels
		// 12, 15 and 20 select the Items text formatted with 12 and 20. A single reward on level
		// 12 selects OneItem with 12 and 12.
		List<int> levels = new List<int>();
		foreach (var levelReward in levelsRewards)
		{
			if (levelReward.Path != 0) continue;
			if (collectedRewardsOnLevels.Exists(x => x.Path == levelReward.Path && x.Number == levelReward.Number)) continue;

			levels.Add(levelReward.Number);
		}
		
		if (levels.Count == 0)
		{
			// With no rewards left, a positive LevelToActivate.Path makes start and end equal,
			// which selects OneLevel. Otherwise a current level of 8 and an activation level of 10
			// select the Levels text with 8 and 10.
			int startLevel = LevelToActivate.Path > 0 ? LevelToActivate.Path : ProfileAssistant.main.local_profile.current_level;
			int endLevel = LevelToActivate.Path > 0 ? LevelToActivate.Path : LevelToActivate.Number;
			string message = endLevel > startLevel ? CloudMessage_Levels.GetText() : CloudMessage_OneLevel.GetText();
			if (!string.IsNullOrEmpty(message))
			{
				return new DialogCloudInfo{Message = string.Format(message, startLevel, endLevel)};
			}
		}
		else
		{
			int startLevel = levels.Min();
			int endLevel = levels.Max();
			string message = levels.Count > 1 ? CloudMessage_Items.GetText() : CloudMessage_OneItem.GetText();
			if (!string.IsNullOrEmpty(message))
			{
				return new DialogCloudInfo{Message = string.Format(message, startLevel, endLevel)};
			}
		}
		// Also reached when the chosen text is null or empty.
		return new DialogCloudInfo{Message = string.Empty};
	}
				
	public override void OnClick()
	{
		// Clicks are ignored while a UI animation runs. States not handled below, such as 4, do
		// nothing.
		if (CPanel.uiAnimation > 0) return;

		Debug.Log("AltarBuilding OnClick");
		
		if (State == 0 && CloudMessage_Unavailable.Enabled)
		{
			mShowFirstCloud = false;
			ShowDialogCloud();
			// Every handled state subscribes the same handler, which unsubscribes itself at the
			// next camera arrival, so one click gives one Click trigger.
			LevelMap.main.OnMoveFinishEvent += CameraArrivedToTarget;
		}
		
		if (State == 1)
		{
			mShowFirstCloud = false;
			ShowDialogCloud();
			LevelMap.main.OnMoveFinishEvent += CameraArrivedToTarget;
		}
		
		if (State == 2)
		{
			// Clicking the character in state 2 drops any pending character tutorial event.
			if (MapEventAssistant.main.EventExists(MapEventNames.CharacterTutorial))
			{
				MapEventAssistant.main.RemoveEvent(MapEventNames.CharacterTutorial);
			}
			
			VisibleModeEvent.Invoke();
			LevelMap.main.OnMoveFinishEvent += CameraArrivedToTarget;
		}
		
		if (State == 3)
		{
			UnlockModeEvent.Invoke();
			LevelMap.main.OnMoveFinishEvent += CameraArrivedToTarget;
		}
		
		if (State == 5)
		{
			GetAwardEvent.Invoke();
			LevelMap.main.OnMoveFinishEvent += CameraArrivedToTarget;
		}
	}

	private void CameraArrivedToTarget(Transform target)
	{
		LevelMap.main.OnMoveFinishEvent -= CameraArrivedToTarget;
		SetAnimationTrigger(BuildingStateNames.Click);
	}

	/// <summary>
	/// Stops overlapping invocations. It is cleared only after InvokeEventCoroutine has invoked the
	/// event.
	/// </summary>
	private bool mBlockInvokeEventClick = false;
	private void InvokeEventOnCameraFinish(UnityEngine.Events.UnityEvent evt)
	{
        if (mBlockInvokeEventClick) return;
        mBlockInvokeEventClick = true;
		LevelMap.main.GoToTarget(CameraAnchor, -1, delegate{
			// Killing coroutines with this tag before starting a new one leaves a single waiting
			// coroutine for the event.
			Timing.KillCoroutines("CharacterInvokeEvent");
			Timing.RunCoroutine(InvokeEventCoroutine(evt).CancelWith(gameObject), "CharacterInvokeEvent");
		});
	}
	
	private IEnumerator<float> InvokeEventCoroutine(UnityEngine.Events.UnityEvent evt)
	{
		SetAnimationTrigger(BuildingStateNames.ToWindow);
	
		// The short wait lets the animator take the ToWindow trigger, so the loop below polls the
		// new state, not the one before it.
		yield return Timing.WaitForSeconds(0.2f);

		AnimatorStateInfo state = mAnimator.GetCurrentAnimatorStateInfo(0);
		while (state.IsTag("ToWindow"))
		{
			yield return 0;
			state = mAnimator.GetCurrentAnimatorStateInfo(0);
		}

		evt.Invoke();
        mBlockInvokeEventClick = false;
    }

    public void ShowOnPopupClose()
	{
		// Reverses the window pose only when the animator is still in a ToWindow-tagged state.
		if (mAnimator.GetCurrentAnimatorStateInfo(0).IsTag("ToWindow"))
		{
			SetAnimationTrigger(BuildingStateNames.FromWindow);
		}
	}
	
	public void ShowTradingPopup()
	{
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(transform, -1, delegate
		{
			// Checked again after the camera move, because a UI animation may have started while
			// the camera travelled.
			if (CPanel.uiAnimation > 0) return;
			StartCoroutine(ShowTradingPopupCoroutine());
		});
	}   
	
	private IEnumerator ShowTradingPopupCoroutine()
	{
		SetAnimationTrigger(BuildingStateNames.ToWindow);

		yield return new WaitForSeconds(1.0f);
		
		UIAssistant.main.ShowPage("AltarTrading", false, true);
		// The page is found by object name. If the object or its popup component is missing, the
		// page opens without a building.
		GameObject page = GameObject.Find("CharactersConverted");
	    if (page)
	    {
	        var popup = page.GetComponent<AltarTradingPopup>();
	        if (popup)
	        {
                popup.SetBuilding(this);
            }
	    }
    }
   		
	public void ShowChestPopup()
	{
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(transform, -1, delegate
		{
			// The character hides before the chest page opens.
			SetAnimationTrigger(BuildingStateNames.Hide);
			UIAssistant.main.ShowPage("AltarChest", false, true);
			GameObject page = GameObject.Find("CharactersChest");
			if (page)
			{
				var popup = page.GetComponent<AltarChestPopup>();
				if (popup)
				{
					popup.SetBuilding(this);
				}
			}	
		});
	}
	
	public void ShowPresentPopup()
	{
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(transform, -1, delegate
		{
			UIAssistant.main.ShowPage("AltarPresent", false, true);
			GameObject page = GameObject.Find("CharactersPresents");
			if (page)
			{
				var popup = page.GetComponent<AltarPresentPopup>();
				if (popup)
				{
					popup.SetBuilding(this);
				}
			}	
		});
	}
		
	public void ShowQuestPopup()
	{
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(transform, -1, delegate
		{
			UIAssistant.main.ShowPage("AltarQuest", false, true);
			GameObject page = GameObject.Find("CharactersQuest");
			if (page)
			{
				var popup = page.GetComponent<AltarQuestPopup>();
				if (popup)
				{
					popup.SetBuilding(this);
				}
			}	
		});
	}
	
	public void ShowPlayLevelPopup()
	{
		if (CPanel.uiAnimation > 0) return;
		
		var allLevels = Level.GetCurrentWorldLevels();
		// Returns silently if the path, the level number, or the level's key in Level.all is
		// missing.
		if (allLevels.ContainsKey(PlayLevelNumber.Path))
		{
			LevelProfile altarLevel = allLevels[PlayLevelNumber.Path].Find(x => x.levelNumber == PlayLevelNumber.Number);
			if (altarLevel != null)
			{
				if (!Level.all.ContainsKey(altarLevel.level))
					return;
				
				LevelProfile.main = Level.all[altarLevel.level].FirstStageProfile;
				// With Shift held, the altar level is set up and won at once through YouWinHack,
				// with no camera move and no life check.
				if (ControlAssistant.main.ShiftPressed)
				{
					if (LevelProfile.main != null)
					{
						SessionAssistant.Reset();
					}

					LevelProfile.main.LevelType = LevelMapType.Altar;
					LevelProfile.main.AltarBuildingName = gameObject.name;
					LevelProfile.main.LevelButtonPosition = transform.position;
					
					SessionAssistant.main.YouWinHack();
				
					return;
				}
				
				LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
				LevelMap.main.GoToTarget(transform, -1, delegate
				{
					// Lives are checked when the camera arrives, not when the method is called.
					if (GameVariant.main.InfinityLife || ProfileAssistant.main.local_profile["life"] > 0)
					{
						UIAssistant.main.ShowPage("AltarPlayLevel", false, true);
						GameObject page = GameObject.Find("CharactersLevels");
						if (page)
						{
							var popup = page.GetComponent<AltarPlayLevelPopup>();
							if (popup)
							{
								popup.SetBuilding(this);
							}

							// The button position is written only when the page object is found.
							LevelProfile.main.LevelButtonPosition = transform.position;
						}
					}
					else
					{
						UIAssistant.main.ShowPage("NotEnoughLifes");
					}
				});
			}
		}
	}
	
	private IEnumerator AddResourcesCorrotine()
	{
		// Waits three seconds, then saves the user inventory.
		yield return new WaitForSeconds(3);
		ProfileAssistant.main.SaveUserInventory();
	}

	private void InitState()
	{
		if (State == 0) // Для визуального отображения, иначе прячем
		{
			// The && operators bind before ||. For example, with VisibleAfterActivate, visible
			// level 5, activation level 7 and current level 7, the building goes to state 1.
			if (VisibleAfterActivate && LevelToActivate.Number >= LevelToVisible.Number &&
			    LevelToActivate.Number <= ProfileAssistant.main.RealLocalProfile.current_level ||
			    (!VisibleAfterActivate &&
			     LevelToVisible.Number <= ProfileAssistant.main.RealLocalProfile.last_open_level))
			{
				mFirstVisible = true;

				State = 1;
				EnableColliders(State);
				ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
			}
		}
	}

	public override void CheckState(int currentLevel, int lastOpenedLevel)
	{
		if (State == 0)
		{
			// Uses a strict <, unlike InitState, so an activation level of 7 is passed here only
			// at current level 8 or later.
			if (VisibleAfterActivate && LevelToActivate.Number < ProfileAssistant.main.RealLocalProfile.current_level)
			{
				State = 1;
				EnableColliders(State);
				ParseRewards(RewardLevels);
				ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
				if (LevelToActivate.Number >= LevelToVisible.Number)
				{
					MapEventAssistant.main.AddEvent(MapEventNames.GoToCharacter, ComeAndShowAppearing);
				}
			}

			if (!VisibleAfterActivate && LevelToVisible.Number <= ProfileAssistant.main.RealLocalProfile.last_open_level)
			{
				State = 1;
				EnableColliders(State);
				ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
				if (LevelToDeactivate.Number > 0 && CloudMessage_Unlocked.Enabled)
				{
					MapEventAssistant.main.AddEvent(MapEventNames.GoToCharacter, ComeAndShowAppearing);
				}
			}
		}

		// State changes above fall through in the same call, so a building raised to 1 can reach 2
		// or -1 before returning.
		if (State == 1)
		{
			// Спрятаться если пройден другой уровень
			if (LevelToDeactivate.Number > 0)
			{
				var levelProfile = ProfileAssistant.main.RealLocalProfile.levels[LevelToDeactivate.GetLevel()];
				if (levelProfile.Stage > 0)
				{
					State = -1;
					ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
					SetAnimationTrigger(BuildingStateNames.Hide);
					EnableColliders(State);
					return;
				}
			}

			// Если все доступные награды собраны
			var levelProfileToActivate = ProfileAssistant.main.RealLocalProfile.levels[LevelToActivate.GetLevel()];
			// Compares only the counts of rewards and collected rewards, not which rewards they
			// are.
			if (levelProfileToActivate.Stage > 0 && levelsRewards.Count == collectedRewardsOnLevels.Count)
			{
				State = 2;
				ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
				MapEventAssistant.main.AddEvent(MapEventNames.GoToCharacter, ComeAndShowAppearing);
			}
			else if (mFirstVisible && CloudMessage_Unlocked.Enabled)
			{
				mFirstVisible = false;
				MapEventAssistant.main.AddEvent(MapEventNames.GoToCharacter, ComeAndShowAppearing);
			}
		}

		if (State == 2 && ProfileAssistant.main.RealLocalProfile.buildings[gameObject.name].Completed && ChestPrefab != null)
		{
			// Stays in state 2 while the session still lists this object for checking.
			if (SessionAssistant.main.ObjectsToCheck.Contains(gameObject.name))
			{
				return;
			}

			LevelFinished();
		}
	}

	private void ComeAndShowAppearing()
	{
		LevelMap.main.ZoomToValue(LevelMap.main.ZoomMiddle);
		LevelMap.main.GoToTarget(transform, -1, delegate
		{
			StartCoroutine(ShowAppearing());
		});
	}

	/// <summary>
	/// Polls each frame until the animator reaches an Active-tagged state. In state 1 with the
	/// unlocked cloud enabled, it then queues the dialog cloud, and it always removes the
	/// GoToCharacter event.
	/// </summary>
	private IEnumerator ShowAppearing()
	{
		SetAnimationTrigger(BuildingStateNames.Show);
		
		yield return new WaitForSeconds(0.2f);
		
		AnimatorStateInfo animState = mAnimator.GetCurrentAnimatorStateInfo(0);
		while (!animState.IsTag("Active"))
		{
			yield return 0;
			animState = mAnimator.GetCurrentAnimatorStateInfo(0);
		}
		
		if (State == 1 && CloudMessage_Unlocked.Enabled)
		{
			mShowFirstCloud = true;
			MapEventAssistant.main.AddEvent(MapEventNames.ShowDialogCloud, ShowDialogCloud);
		}

		MapEventAssistant.main.RemoveEvent(MapEventNames.GoToCharacter);
	}

	public override bool TryShowTutorial()
	{
		DebugHelper.LogFormat(DebugName.LevelMap, "TryShowTutorial AltarBuilding name= {0}", gameObject.name);
		
		// Only state 2 can queue the tutorial. The method returns true only when it was queued.
		if (State == 2)
		{
			CallMapTutorial cmt = GetComponent<CallMapTutorial>();
			if (cmt && cmt.CanShowTutorial(MapObjAppeared))
			{
				MapEventAssistant.main.AddEvent(MapEventNames.CharacterTutorial,
					() =>
					{
						DebugHelper.Log(DebugName.MapTutorials, "!!!! CallMapTutorial in AltarBuilding");
						cmt.OpenMapObjTutorial(MapObjAppeared);
					},
					0, false, true, false
				);
				return true;
			}
		}
	
		return false;
	}
		
	public override bool TryGiveReward()
	{
		return base.TryGiveReward();
	}

	public void ObtainReward()
	{
		// The state in memory becomes 6, while the local_profile building entry is set to 4.
		State = 6;
		ProfileAssistant.main.local_profile.buildings[name].State = 4;
		SetAchievementPart();
	}

	public void Done(bool withAnimation = true)
	{
		// Writes the mState field directly and stores 4 in the real profile. The achievement part
		// and the counter are updated even without animation.
		mState = -1;
		ProfileAssistant.main.RealLocalProfile.buildings[name].State = 4;
		if (withAnimation)
		{
			DoneAnimation();
		}
		SetAchievementPart();
		ActivateCounter();
	}
	
	
	public void DoneAnimation()
	{
		StartCoroutine(DoneCoroutine());
	}
	
	private IEnumerator DoneCoroutine()
	{
		while (CPanel.uiAnimation > 0) yield return 0;
		SetAnimationTrigger(BuildingStateNames.Hide);
	}
	
	private void SetAchievementPart()
	{
		string mapName = ProfileAssistant.main.local_profile.CurrentMap.ToString();
		AchievAssistant.main.ChangeAchievState(achievGlobalTypes.WorldSecondary, achievTypes.SecHelpAllCharacters, string.Empty, mapName, 1);
	}
	
	public void LevelFinished()
	{
		mState = ChestPrefab != null ? 5 : 4;
		ProfileAssistant.main.RealLocalProfile.buildings[name].State = State;
		
		StartCoroutine(LevelFinishedCorrotine());
	}

	private IEnumerator LevelFinishedCorrotine()
	{
		// Hiding is skipped if the animator already shows the Done state. Otherwise, after half a
		// second it waits until the Hide-tagged state ends, so the chest does not replace the
		// character mid-animation.
		AnimatorStateInfo currentBaseState = mAnimator.GetCurrentAnimatorStateInfo(0);
		if (! currentBaseState.IsTag("Done"))
		{
			SetAnimationTrigger(BuildingStateNames.Hide);
		
			yield return new WaitForSeconds(0.5f);
		
			currentBaseState = mAnimator.GetCurrentAnimatorStateInfo(0);
			while (currentBaseState.IsTag("Hide"))
			{
				yield return 0;
				currentBaseState = mAnimator.GetCurrentAnimatorStateInfo(0);
			}
		}

		if (ChestPrefab != null)
		{
			// Rebuilding the visual with state 5 destroys the character and creates the chest.
			CreateVisualObject(true);
			SetAnimationTrigger(BuildingStateNames.Show);
			
			CallMapTutorial cmt = GetComponent<CallMapTutorial>();
			if (cmt && cmt.CanShowTutorial(OpenChest))
			{
				MapEventAssistant.main.AddEvent(MapEventNames.CharacterTutorial,
					(object p) => 
					{
						cmt.OpenMapObjTutorial(OpenChest);
					},
					0, null, false, true, true
				);

				// Queued with the tutorial. It moves the camera to the current level button on
				// path 0, then turns global interaction back on and removes itself.
				MapEventAssistant.main.AddEvent(MapEventNames.ShowCurrentLevel, (object p) =>
					{
						LevelButton lb = LevelMap.main.levelButtons.Find(x => ((x.path == 0) && (x.levelNumber == ProfileAssistant.main.local_profile.current_level)));
						LevelMap.main.GoToTarget(lb.transform, -1, delegate
						{
							ZXInteraction.SetGlobalInteraction(true, false);
							MapEventAssistant.main.RemoveEvent(MapEventNames.ShowCurrentLevel);
						});
					},
					9, true, false, true, true
				);
			}
		}
	}
	
	public void TryOpenLevels()
	{
		// For example, with OpenLevelsTo 20 and last open level 18 it goes on. With last open
		// level 20 or more it returns.
		if (OpenLevelsTo <= ProfileAssistant.main.RealLocalProfile.last_open_level) return;
		
		// Interaction is blocked while the levels open. The profile is updated at once, and the
		// visual opening is queued as a map event.
		ZXInteraction.SetGlobalInteraction(false, false);
		ItemCounter.RefreshAll();
		
		PrepareOpenLevels();
		MapEventAssistant.main.AddEvent(MapEventNames.OpenLevels, OpenLevels);
	}

	private void PrepareOpenLevels()
	{
		// Both this method and OpenLevels get or add the same helper, so either can run first.
		OpenLevelHelper openLevelHelper = GetComponent<OpenLevelHelper>();
		if (!openLevelHelper)
		{
			openLevelHelper = gameObject.AddComponent<OpenLevelHelper>();
		}
		
		openLevelHelper.OpenLevelsInRealProfile(OpenLevelsTo);
	}
	
	private void OpenLevels()
	{
		OpenLevelHelper openLevelHelper = GetComponent<OpenLevelHelper>();
		if (!openLevelHelper)
		{
			openLevelHelper = gameObject.AddComponent<OpenLevelHelper>();
		}
		
		openLevelHelper.OpenLevels(OpenLevelsTo, mAnimator);	
	}
	
	public void ShowClosedChestAgain()
	{
		StartCoroutine(ShowClosedChestCoroutine());		
	}

	private IEnumerator ShowClosedChestCoroutine()
	{
		while (CPanel.uiAnimation > 0) yield return 0;
		SetAnimationTrigger(BuildingStateNames.ShowAgain);
	}
	
	public void ShowOpenedChest()
	{
		StartCoroutine(ShowOpenedChestCoroutine());		
	}

	private IEnumerator ShowOpenedChestCoroutine()
	{
		while (CPanel.uiAnimation > 0) yield return 0;
		SetAnimationTrigger(BuildingStateNames.ShowOpened);
	}
	
	protected override void DialogCloudWasHidden(DialogCloud dialog)
	{
		base.DialogCloudWasHidden(dialog);
		// Hiding the cloud also drops any pending character tutorial event.
		MapEventAssistant.main.RemoveEvent(MapEventNames.CharacterTutorial);
	}
}
