/*
 * Names three ways of matching a string: at its start, anywhere in it, or at its end.
 */
using UnityEngine;


public enum StringSearchOption{    StartsWith,    Contains,    EndsWith }
