/*
 * Handler type taking a Champions object and a GUI-interception flag.
 */
using UnityEngine;

public delegate void InputChampionsDelegate (Champions champion, bool wasInputInterceptedByGUI);
