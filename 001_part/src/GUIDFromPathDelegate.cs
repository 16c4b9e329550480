/*
 * Delegate signature that maps one string to another string.
 */
using UnityEngine;

public delegate string GUIDFromPathDelegate( string guid );
