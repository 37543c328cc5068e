/*
 * Declares an empty class derived from UnityEngine.Object with no members of its own.
 */
using UnityEngine;

public class CoverFlowTracker : Object {

}
