/*
 * Exposes two fixed GUIDs as static properties, each building a new Guid from a constant string on
 * every read.
 */
using System;

namespace UnityEngine.XR.iOS
{
public static class SubMessageIds
{
    public static Guid editorInitARKit
    {
        get
        {
            return new Guid("2E5D7C45-DAEF-474D-BF55-1F02F0A10B69");
        }
    }
    public static Guid editorInitARKitFaceTracking
    {
        get
        {
            return new Guid("3E86CCF6-93C6-4B07-B78F-0A60F6ED4A7A");
        }
    }
}
}
