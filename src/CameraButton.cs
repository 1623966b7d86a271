/*
 * Drives a button that steps the camera through the views named by its icon sprites. SetCamera
 * advances the index, updates the icon and passes the sprite's name to MaxCamera.SetView.
 * InitButton runs 0.3 s after Start and matches the index to the view MaxCamera already shows.
 */
using System.Collections.Generic;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;


public class CameraButton : MonoBehaviour
{
    public static string currentView;
    [SerializeField] private List<Sprite> iconsCamera;
    [SerializeField] private Image _cameraImage;
    [SerializeField] private MaxCamera _cameraControl;
    private int _cameraState = 2;




    public void SetCamera()
    {
        MessageSystem.Send("ClosePlayerInfo", null);
        // With three icons, state 2 becomes 3 and wraps to 0; from 0 it goes to 1, which becomes 2
        // when the local player has seat 0.
        _cameraState++;
        if (_cameraState >= iconsCamera.Count)
            _cameraState = 0;

        //skip seat camera if its me
        if (Client.Player.Seat == 0 && _cameraState == 1)
            _cameraState++;

        _cameraImage.sprite = iconsCamera[_cameraState];
        currentView = iconsCamera[_cameraState].name;

        // The "Seat" view needs the owner's transform, so if no GameController exists the method
        // returns without calling SetView.
        if (currentView == "Seat")
        {
            GameController gameController = FindObjectOfType<GameController>();
            if (gameController == null)
                return;
            _cameraControl.Player = gameController.Owner.transform;
        }
        _cameraControl.SetView(iconsCamera[_cameraState].name);
    }

    private void Start()
    {
        Invoke("InitButton",0.3f);
    }

    public void InitButton()
    {
        string curView = _cameraControl._currentView.Name;
        _cameraState = iconsCamera.IndexOf(iconsCamera.Find(item => item.name == curView));
        // When no sprite name matches the current view, Find gives null, IndexOf gives -1, and the
        // last icon is used.
        if (_cameraState == -1)
            _cameraState = iconsCamera.Count - 1;
        _cameraImage.sprite = iconsCamera[_cameraState];
        
    }
}
