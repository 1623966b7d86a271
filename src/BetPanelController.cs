using UnityEngine; using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Net.Protocol;

/// <summary>
/// Bet panel controller.
/// </summary>
public class BetPanelController : MonoBehaviour
{
  /// <summary>
  /// The bet label.
  /// </summary>
  public Text BetLabel;

  /// <summary>
  /// The slider.
  /// </summary>
  public Slider Slider;

  /// <summary>
  /// The animator.
  /// </summary>
  private Animator _animator;

  /// <summary>
  /// The is shown.
  /// </summary>
  private bool _isShown;

  #region Events & Properties

  /// <summary>
  /// The on confirm.
  /// </summary>
  public BetEvent OnConfirm = new BetEvent();

  /// <summary>
  /// The minimal.
  /// </summary>
  public long Min;

  /// <summary>
  /// The action.
  /// </summary>
  private MoveAction _action;

  [System.Serializable]
  public class BetEvent : UnityEngine.Events.UnityEvent<MoveAction, long>
  {
  }

  #endregion
	/// <summary>
	/// Shows the panel.
	/// </summary>
	public void Show(string action)
	{
	    // parse Action from string
	    _action = (MoveAction) System.Enum.Parse(typeof (MoveAction), action);

	    // check if panel is already shown
	    if (_isShown)
	    {
	        return;
	    }

	    // show panel 
	    Animate("right_panel_show");

	    // chage state
	    _isShown = !_isShown;

	    // draw bet label 
	    BetLabel.text = Min.ToString();

	    // set minVal 
	    Slider.minValue = Min;
	    long currency = 0;
	    switch (Client.CurrentRule.Currency)
	    {
	        case GameCurrency.Chip:
	            currency = Client.Chips.Value;
	            break;
	        case GameCurrency.Gold:
	            currency = Client.Gold.Value;
	            break;
	    }
	    // set maxVal 
	    if (_action == MoveAction.ORDER_ADD_STACK)
	    {
	        // Adding to the stack is limited both by the table cap (MaxStack big bets, less the
	        // current stack) and by the player's balance in the table currency.
	        Slider.maxValue = Mathf.Min(Client.CurrentRule.MaxStack*Client.CurrentRule.BigBet - Client.Player.Money.Stack, currency);
	    }
	    else
	    {
	        // Other actions can bet at most the current stack.
	        Slider.maxValue = Client.Player.Money.Stack;
	    }
	    // The maximum is not checked against Min; when it is lower, Unity UI changes the range to
	    // fit.
	    Slider.value = Slider.minValue;
	}

    /// <summary>
    /// Hides the panel.
    /// </summary>
    public void Hide()
    {
        if (!_isShown)
        {
            return;
        }

        // hide the panel 
        Animate("right_panel_hide");

        // change the status
        _isShown = !_isShown;
    }

	public void Start()
    {
		// panel slider
        Slider.onValueChanged.AddListener((float a) => { ValueChangeCheck(); });
    }

    /// <summary>
    /// See the value changing.
    /// </summary>
    /// <param name="value"></param>
    public void ValueChangeCheck()
    {
        BetLabel.text = Slider.value.ToString();
    }

    /// <summary>
    /// Confirm the state.
    /// </summary>
    public void Confirm()
    {
        // The slider value is truncated to a whole amount.
        OnConfirm.Invoke(_action, (long)Slider.value);

        // hide panel 
        Hide();
    }

	/// <summary>
	/// Animate the canvas page.
	/// </summary>
	private void Animate(string State)
	{
        // If _pageAnimator is null than find it
		if (_animator == null)
		{
			_animator = GetComponent<Animator>();
		}

        // If _pageAnimator is still null, we cannot animate the page
		if (_animator == null || State == null)
		{
			return;
		}

        // Activate the appropriate state in the _pageAnimator
		_animator.Play(State);
	}
}
