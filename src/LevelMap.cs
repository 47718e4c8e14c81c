using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map: starts the current location's buildings and moves the camera over it.
/// </summary>
public class LevelMap : MonoBehaviour
{
    public static LevelMap main;
    public Camera MapCamera;
    public float CameraSpeed = 20;
    public float ZoomMiddle = 5;
    public Transform CurrentLocation;
    public List<LevelButton> levelButtons;
    public event Action<Transform> OnMoveFinishEvent;

    void Awake()
    {
        main = this;
        levelButtons = GetComponentsInChildren<LevelButton>(true).ToList();
    }

    void Start()
    {
        foreach (var building in CurrentLocation.GetComponentsInChildren<Building>())
        {
            building.Initialize();
            CheckBuilding(building);
        }
    }

    public void CheckBuilding(Building building)
    {
        var profile = ProfileAssistant.main.RealLocalProfile;
        building.TryGiveReward();
        building.CheckState(profile.current_level, profile.last_open_level);
        building.TryShowTutorial();
    }

    public void ZoomToValue(float value)
    {
        MapCamera.orthographicSize = value;
    }

    // A speed of -1 is the map's CameraSpeed, in units a second.
    public void GoToTarget(Transform target, int speed, Action onArrived)
    {
        StartCoroutine(MoveCamera(target, speed > 0 ? speed : CameraSpeed, onArrived));
    }

    IEnumerator MoveCamera(Transform target, float speed, Action onArrived)
    {
        var camera = MapCamera.transform;
        var start = camera.position;
        var end = new Vector3(target.position.x, target.position.y, start.z);
        float distance = (end - start).magnitude, time = 0;
        // The callback always comes a frame later at least, after the caller has subscribed.
        do
        {
            yield return null;
            time += Time.deltaTime;
            camera.position = Vector3.Lerp(start, end, time * speed / distance);
        }
        while (camera.position != end);
        onArrived();
        if (OnMoveFinishEvent != null)
        {
            OnMoveFinishEvent(target);
        }
    }
}
