using System;
using System.Linq;
using Net.Protocol;

public static class AdvancedResultHelper
{
    /// <summary>
    /// Calls back with the parameter of that type as an int; does nothing when it is absent.
    /// </summary>
    public static void IntParam(this AdvancedResult result, ResultParamType type, Action<int> callback)
    {
        var param = result.ParamList == null ? null : result.ParamList.Find(it => it.Type == type);
        if (param != null)
            callback(int.Parse(param.Value));
    }

    public static void Print(AdvancedResult result)
    {
        var pars = result.ParamList == null ? string.Empty : string.Join(", ", result.ParamList.Select(it => it.Type + "=" + it.Value).ToArray());
        Util.Log("AdvancedResult request {0}, result {1}: {2}", result.RequestCode, result.ResultCode, pars);
    }
}
