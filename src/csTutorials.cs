/*
 * Declares an empty component derived from csComponent.
 */
using UnityEngine;

public class csTutorials : csComponent
{
}
