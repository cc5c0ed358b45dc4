using UnityEngine;

/// <summary>
/// 菜单新手引导的一步：放在所指按钮上的引导物体（小手、提示），平时隐藏，由PanelTutorial显示
/// </summary>
public class TeachStep : MonoBehaviour
{
}
