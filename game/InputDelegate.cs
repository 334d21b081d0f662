/*
 * Handler type taking a TileSystem and a GUI-interception flag.
 */
using UnityEngine;
using OMSTiles;

public delegate void InputDelegate (TileSystem tileSystem, bool wasInputInterceptedByGUI);
