/*
 * Turns JSON messages into localized display text. Format reads a key and optional typed
 * parameters and translates the key. It then converts bracket color tags to rich-text color tags,
 * picks one side of each [[a|b]] choice and fills in the placeholders. FormatMultiParam splits a
 * string of comma-joined JSON objects and joins the formatted pieces.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

// ReSharper disable once CheckNamespace
public static class MessageUtil {
    public static string Format(string message, bool expression = true) {
        JsonData m = JsonMapper.ToObject(message);
        var key = m["key"].ToString();
        var values = new List<string>();

        if (m.ContainsKey("parameters")) {
            foreach (JsonData s in m["parameters"]) {
                var value = (string)s["value"];
                if ((string)s["type"] == "key") {
                    value = LocalizationUtil.Tr(value);
                }
                if ((string)s["type"] == "gold") {
                    // Gold amounts arrive in hundredths, so a value of 12345 becomes 123.45.
                    value = (long.Parse(value)/100f).ToString();
                }
                values.Add(value);
            }
        }

        var resultText = LocalizationUtil.Tr(key);

        resultText = resultText.Replace("[-]", "</color>");
        var regexColor = new Regex("\\[([0-9,A-F]+)\\]");
        resultText = regexColor.Replace(resultText, match => {
                                                            return "<color=#" + match.Groups[1].Value + ">";
                                                        });
        regexColor = new Regex("\\[\\[([^\\|]*)\\|([^\\|]*)\\]\\]");
        // When expression is true, [[one|many]] becomes one; otherwise it becomes many.
        resultText = regexColor.Replace(resultText, match => { return expression ? match.Groups[1].Value : match.Groups[2].Value; });

        // The extra empty argument makes a placeholder one past the parameters render as empty,
        // for example {2} with two parameters. It also makes the count check always pass, so only
        // an empty translation skips formatting.
        values.Add(string.Empty);

        if (values.Count > 0 && !string.IsNullOrEmpty(resultText))
        {
            resultText = string.Format(resultText, values.ToArray());
        }

        return resultText;
    }

    public static string FormatMultiParam(string message, bool expression = true) {
        var pars = new List<string>();
        var prev = ',';
        var par = -1;
        var readonlyText = false;

        foreach (char c in message) {
            if (c == '[') readonlyText = true;
            if (c == ']') readonlyText = false;

            // A chunk starts at a '{' that opens the string or follows a comma, outside square
            // brackets. Later characters, separating commas included, are appended to it. Text
            // before the first chunk is dropped.
            if (prev == ',' && c == '{' && !readonlyText) {
                par++;
                pars.Add(c.ToString());
            } else if (par >= 0) {
                pars[par] += c.ToString();
            }

            prev = c;
        }

        var result = string.Empty;
        for (var p = 0; p < pars.Count; p++) {
            result += Format(pars[p], expression);
        }

        return result;
    }
}
