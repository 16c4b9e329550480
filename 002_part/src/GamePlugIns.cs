/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;


public class GamePlugIns:MonoBehaviour
{




}
