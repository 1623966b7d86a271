/*
 * Shows or hides its game object by comparing a rule string against GraphicManager.QualityLevel.
 * The rule is checked again on enable and whenever MessageSystem delivers
 * "QualityLevelWasChanged".
 */
using System;
using System.Text.RegularExpressions;
using AssetsCore;
using UnityEngine;

public class QualityLevelAdjust : MonoBehaviour {

    public string QualityLevel;

    /// <summary>
    /// Stays subscribed while hidden, so a quality change can show the object again; unsubscribed
    /// only in OnDestroy, so each enable removes the handler before adding it.
    /// </summary>
    void OnEnable() {
        MessageSystem.OnMessage -= CheckQualityLevel;
        MessageSystem.OnMessage += CheckQualityLevel;
        Adjust();
    }

    void OnDestroy() {
        MessageSystem.OnMessage -= CheckQualityLevel;
    }

    private void CheckQualityLevel(string message) {
        if (message != "QualityLevelWasChanged") return;
        Adjust();
    }

    private void Adjust() {
        var currentQuality = GraphicManager.QualityLevel;

        // Each match is an optional run of =, > and < followed by digits, so "<=1" yields "<=" and
        // 1. Text between matches is ignored, and an empty or digit-free string yields no match
        // and leaves the object as it is.
        var matches = Regex.Matches(QualityLevel, @"([=\><]*)([\d]+)");

        // Every match sets the active state, so with several rules the last one decides: with "<2
        // >4" and quality 5, the first rule turns the object off and the second turns it back on.
        foreach (Match match in matches) {

            // A digit run too long for an int makes Convert.ToInt32 throw.
            var qualityLevel = Convert.ToInt32(match.Groups[2].Value);

            switch (match.Groups[1].Value) {
                case ">": {
                        if (currentQuality > qualityLevel) {
                            On();
                        } else {
                            Off();
                        }
                        break;
                    }
                case ">=": {
                        if (currentQuality >= qualityLevel) {
                            On();
                        } else {
                            Off();
                        }
                        break;
                    }
                case "<=": {
                        if (currentQuality <= qualityLevel) {
                            On();
                        } else {
                            Off();
                        }
                        break;
                    }
                case "<": {
                        if (currentQuality < qualityLevel) {
                            On();
                        } else {
                            Off();
                        }
                        break;
                    }
                // No operator, "=", or any other run such as "==" or "><" falls through to here
                // and tests equality.
                default: {
                        if (qualityLevel == currentQuality) {
                            On();
                        } else {
                            Off();
                        }
                        break;
                    }
            }
        }

    }

    private void On() {
        gameObject.SetActive(true);
    }

    private void Off() {
        gameObject.SetActive(false);
    }
}
