/*
 * Delegate signature that maps a Unity Object to a string.
 */
using UnityEngine;

public delegate string GetAssetPathDelegate( Object asset );
