using UnityEngine;

/// <summary>
/// 표지판 종류 : 벽
/// </summary>
public class SignWall : SignBase
{
}
