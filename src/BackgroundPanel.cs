/*
 * A GuiPanel subclass that adds no members and inherits all its behavior.
 */
using UnityEngine;

public class BackgroundPanel : GuiPanel
{
}
