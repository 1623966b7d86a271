/*
 * Keeps the Gold and Chips texts bound to Client's gold and chip values, formatted by
 * MoneyUtil.SimpleFormat. The binding starts in Start and ends when OnDestroy disposes the
 * subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class Wallet : MonoBehaviour
{
    public Text Gold;
    public Text Chips;

    IDisposable _gold;
    IDisposable _chips;

    void Start()
    {
        _chips = Client.Chips.SubscribeToText(Chips, n => MoneyUtil.SimpleFormat(n, Net.Protocol.GameCurrency.Chip));
        _gold = Client.Gold.SubscribeToText(Gold, n => MoneyUtil.SimpleFormat(n, Net.Protocol.GameCurrency.Gold));
    }

    void OnDestroy()
    {
        if (_chips != null)
        {
            _chips.Dispose();
        }

        if (_gold != null)
        {
            _gold.Dispose();
        }
    }
}
