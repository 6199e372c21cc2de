using UnityEngine;

/// <summary>
/// 표지판 종류 : Jump
/// </summary>
public class SignJump : SignActionBase
{
}
