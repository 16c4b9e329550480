/*
 * Delegate signature that takes a path and a type and returns a Unity Object.
 */
using UnityEngine;

public delegate Object AssetLoaderDelegate( string path, System.Type type );
