/*
 * Plain data holder: a list of RoundData entries plus an integer rate and three flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pack
{
    /// <summary>
    /// Starts as an empty list, so callers can add entries without a null check.
    /// </summary>
    public List<RoundData> Data = new List<RoundData>();
    public int Pack_Rate { get; set; }
    public bool Walk_out { get; set; }
    public bool Light_Walk_Out { get; set; }
    public bool Used { get; set; }
}
