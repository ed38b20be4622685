/*
 * Adds no behaviour of its own beyond what csComponent provides.
 */
using UnityEngine;

public class csAnalytics : csComponent
{
    
}
