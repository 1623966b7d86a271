/*
 * Spins a prize wheel so it stops on the prize the server picked. RequestFortuneGift asks the
 * server, and HandleResult reads the gift id from the reply and calls Spin. CalculateSpin turns
 * that id into a target child and a total angle and duration, and the DoSpinTimer coroutine then
 * turns the wheel along the animation curve. _spinning blocks a second spin while one runs, and
 * once a spin ends _wheelSpinned makes HandleResult ignore further replies.
 */
using UnityEngine;
using System.Collections;
using Net.Protocol;
using System.Collections.Generic;
using UnityEngine.Events;

public class LuckyWheelSpin : MonoBehaviour
{
	public int intMinSpins = 3;
	public int intMaxSpins = 5;

	[SerializeField] private AudioSource _audioSource;
	[SerializeField] private AudioClip _spinSfx;
	[SerializeField] private AudioClip _endSfx;

	[SerializeField] private GameObject[] _addictiveForSpin;
	[SerializeField] private GameObject _targetsMassObject;

	public UnityEvent SpinningStoped;
	public UnityEvent OnWindowEnable = new UnityEvent();

	public AnimationCurve _animationCurve;

	public Transform ArrowPosition;

	private Transform[] _targetsMass;
	private Transform TargetPosition;

	private Transform _transform;

	private bool _spinning;
	private int _fortuneGiftId;
	private bool _wheelSpinned;
	private float _maxAngle;
	private float _time;

	private void Awake()
	{
		Client.OnAdvancedResult += HandleResult;
	}

	private void OnDestroy()
	{
		Client.OnAdvancedResult -= HandleResult;
	}

	private void OnEnable()
	{
		OnWindowEnable.Invoke();
	}

	private void Start()
	{
		_transform = GetComponent<Transform>();

		if (_targetsMassObject != null)
		{
			_targetsMass = new Transform[_targetsMassObject.transform.childCount];
			// Children are cached in hierarchy order, and gift id n later picks child n-1, so id 1
			// is the first child.
			for (int i = 0; i < _targetsMass.Length; i++)
			{
				_targetsMass[i] = _targetsMassObject.transform.GetChild(i);
			}
		}
	}

	public void Spin()
	{
		if (_spinning) return;
		AppsFlyer.trackEvent("FortuneWhell", "Spin");
		CalculateSpin();
		// CalculateSpin sets _spinning only when the targets object is assigned and a gift id is
		// known; if either is missing, no coroutine or sound starts.
		if (!_spinning) return;
		StartCoroutine(DoSpinTimer());


		if (_audioSource == null)
		{
			_audioSource = GetComponent<AudioSource>();
			// A source found on this GameObject is sent to the first mixer group matching
			// "Master".
			if (_audioSource != null) _audioSource.outputAudioMixerGroup = AudioManager.instance.masterMixer.FindMatchingGroups("Master")[0];
		}

		if (_audioSource == null || _spinSfx == null || _endSfx == null) return;

		_audioSource.clip = _spinSfx;
		_audioSource.Play();
	}

	private void CalculateSpin()
	{
		if (_spinning) return;
		if (_targetsMassObject == null) return;
		if (_fortuneGiftId == 0) return;

		_spinning = true;
		
		var numRotations = 10;
		TargetPosition = _targetsMass[_fortuneGiftId - 1];

		var ab = this._transform.position - ArrowPosition.position;
		var ac = this._transform.position - TargetPosition.position;

		var angle = Vector3.Angle(ac, ab);
		// Vector3.Angle gives 0 to 180 degrees with no side, so the x test picks the side: an
		// angle of 90 stays 90 when ab.x < ac.x and becomes 270 otherwise. With ten turns added,
		// 90 gives 10.25 seconds and 3690 degrees.
		var totalAngle = ab.x < ac.x ? angle : 360 - angle;

		_time = numRotations + totalAngle / 360f;
		_maxAngle = numRotations * 360f + totalAngle;

		Debug.Log(TargetPosition.name);
	}

	IEnumerator DoSpinTimer()
	{
		var timer = 0f;
		var startAngle = _transform.eulerAngles.z;
		float angle;

		while (timer < _time)
		{
			// The curve is read at timer/_time, which runs from 0 toward 1, and its value scales
			// _maxAngle; subtracting the result from the start angle turns the wheel in the
			// negative z direction.
			angle = _animationCurve.Evaluate(timer / _time) * _maxAngle;
			_transform.eulerAngles = new Vector3(0, 0, startAngle - angle);

			if (_addictiveForSpin.Length > 0)
			{
				for (int i = 0; i < _addictiveForSpin.Length; i++)
				{
					_addictiveForSpin[i].transform.eulerAngles = new Vector3(0, 0, startAngle - angle);
				}
			}

			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}

		SpinningStoped.Invoke();

		// The end clip plays only once the spin clip has stopped.
		if (!_audioSource.isPlaying)
		{
			_audioSource.clip = _endSfx;
			_audioSource.Play();
		}

		_wheelSpinned = true;
		_spinning = false;
	}

	public void RequestFortuneGift()
	{
		if (_spinning) return;
		if (_fortuneGiftId == 0) Send((int)InfoFromClientFlags.RequestFortuneGift);
	}

	public void AcquireFortuneGift()
	{
		Send((int)InfoFromClientFlags.AcquireFortuneGift);
	}

	private void Send(int flags)
	{
		Client.Send(new InfoFromClient { Flags = flags });
	}

	private void HandleResult(AdvancedResult obj)
	{
		if (obj.RequestCode != SystemConstants.REQUEST_INFO_FROM_CLIENT) return;
		if (!_wheelSpinned)
		{
			if (obj.ResultCode == SystemConstants.RESULT_OK)
			{
				obj.IntParam(ResultParamType.FortuneGiftId, (i) =>
				{
					_fortuneGiftId = i;
					_wheelSpinned = false;
					Spin();
				});
			}
			else
			{
				Debug.LogError("Result error code: " + obj.ResultCode);
				transform.root.gameObject.SetActive(false);
			}
		}
	}
}
