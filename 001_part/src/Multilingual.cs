using UnityEngine;

/// <summary>
/// 当前语言。Resource paths and the store's prices follow it; the host may set it at start.
/// </summary>
public class Multilingual {
	public static string Language	=	"en";
}
