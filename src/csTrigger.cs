/*
 * Abstract named component; subclasses define what Activate does.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class csTrigger : csComponent
{
    public string _name = string.Empty;

    public abstract void Activate();
}
