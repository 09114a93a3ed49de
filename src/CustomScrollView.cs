/*
 * Declares a ScrollRect subclass adding nothing, so it behaves like ScrollRect.
 */
using UnityEngine.UI;

public class CustomScrollView : ScrollRect
{
}
