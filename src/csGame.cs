/*
 * Declares a component type with no members beyond those of csComponent.
 */
using UnityEngine;

public class csGame : csComponent {}
