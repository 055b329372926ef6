using UnityEngine;
using Welrinor;

/// <summary>
/// Adds no behavior of its own. Everything comes from WelrinorButtonBase.
/// </summary>
public class RestoreButton : WelrinorButtonBase {

}
