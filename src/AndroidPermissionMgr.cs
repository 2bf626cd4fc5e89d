/*
 * Sends each queued permission name to the Android activity's RequestPermission method in turn,
 * waiting interval seconds between calls on a coroutine run by MonoMgr, and clears the queue once
 * the loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks Android for the listed permissions one by one, then empties the list.
/// </summary>
public static class AndroidPermissionMgr
{
    public static List<string> permissionList = new List<string>();

    public static void StartCheckPermission(float interval)
    {
        MonoBaseMgr<MonoMgr>.Instance().StartCoroutine(CheckPermission(interval));
    }

    private static IEnumerator CheckPermission(float interval)
    {
        AndroidJavaObject jo = CallingNativeMethods.GetActivity();
        // Count is read again on each pass, so names added during a wait are also requested.
        for (int i = 0; i < permissionList.Count; i++)
        {
            Debug.Log("RequestPermission " + permissionList[i]);
            jo.Call("RequestPermission", permissionList[i]);
            yield return new WaitForSeconds(interval);
        }
        permissionList.Clear();
    }
}
