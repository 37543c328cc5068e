/*
 * GuiPanel subclass adding no members, used for PageA and PageB.
 */
using UnityEngine;

public class Ui3dBookPage : GuiPanel 
{

}
