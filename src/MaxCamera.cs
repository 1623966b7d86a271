using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table camera: glides to one of the named views. A view is placed relative to Table, or to Player for
/// the views that look from or at a seat; MakeAccent turns the view towards a point for a while.
/// </summary>
public class MaxCamera : MonoBehaviour
{
    [Serializable]
    public class CameraView
    {
        public string Name;

        /// <summary>
        /// Offset and Euler angles in the space of the table, or of Player when OnPlayer is set.
        /// </summary>
        public Vector3 Position;
        public Vector3 Rotation;
        public bool OnPlayer;

        /// <summary>
        /// Share of the remaining way covered per second.
        /// </summary>
        public float Speed = 3f;
    }

    /// <summary>
    /// Set at run time: the seat the seat views look from or at, and the table.
    /// </summary>
    [HideInInspector]
    public Transform Player;
    [HideInInspector]
    public Transform Table;
    public string StartView = "Top";
    public float AccentTime = 3f;

    public List<CameraView> Views = new List<CameraView>
    {
        new CameraView { Name = "Top", Position = new Vector3(0f, 5f, 0f), Rotation = new Vector3(90f, 0f, 0f) },
        new CameraView { Name = "Orbital", Position = new Vector3(0f, 2.5f, -3.5f), Rotation = new Vector3(35f, 0f, 0f) },
        new CameraView { Name = "Seat", Position = new Vector3(0f, 1.5f, 0.2f), Rotation = new Vector3(30f, 0f, 0f), OnPlayer = true },
        new CameraView { Name = "Player", Position = new Vector3(0f, 1.6f, 1.8f), Rotation = new Vector3(15f, 180f, 0f), OnPlayer = true },
        new CameraView { Name = "SeatAnimation", Position = new Vector3(0f, 1.5f, 0.2f), Rotation = new Vector3(30f, 0f, 0f), OnPlayer = true, Speed = 1f },
    };

    [HideInInspector]
    public CameraView _currentView;

    private bool _hasAccent;
    private Vector3 _accent;
    private float _accentLeft;

    void Awake()
    {
        // Callers read _currentView.Name before Init, so a view is set from the start.
        if (_currentView == null || string.IsNullOrEmpty(_currentView.Name))
        {
            _currentView = Views.Find(it => it.Name == StartView);
        }
    }

    /// <summary>
    /// Puts the camera at the start view at once, without gliding.
    /// </summary>
    public void Init()
    {
        SetView(StartView);
        Move(1f);
    }

    public void SetView(string viewName)
    {
        CameraView view = Views.Find(it => it.Name == viewName);
        if (view == null)
        {
            Debug.LogWarning("MaxCamera: no view " + viewName);
            return;
        }
        _currentView = view;
        _hasAccent = false;
    }

    public void MakeAccent(string viewName, Vector3 accent)
    {
        SetView(viewName);
        _accent = accent;
        _hasAccent = true;
        _accentLeft = AccentTime;
    }

    void LateUpdate()
    {
        if (_currentView == null)
        {
            return;
        }
        if (_hasAccent)
        {
            _accentLeft -= Time.deltaTime;
            _hasAccent = _accentLeft > 0f;
        }
        Move(Mathf.Clamp01(Time.deltaTime * _currentView.Speed));
    }

    void Move(float t)
    {
        Transform anchor = _currentView.OnPlayer && Player != null ? Player : Table;
        if (anchor == null)
        {
            return;
        }

        Vector3 position = anchor.position + anchor.rotation * _currentView.Position;
        Quaternion rotation = anchor.rotation * Quaternion.Euler(_currentView.Rotation);
        if (_hasAccent && _accent != position)
        {
            rotation = Quaternion.LookRotation(_accent - position);
        }

        transform.position = Vector3.Lerp(transform.position, position, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, t);
    }
}
