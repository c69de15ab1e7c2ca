/*
 * Holds a single global static flag, false by default.
 */
using UnityEngine;

public class ProjectCfg
{
    public static bool isShowFullScreen = false;
}
