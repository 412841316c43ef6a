/*
 * Serializable delegate type for status handlers that receive ExceptionEventArgs.
 */
using System;

[Serializable]
public delegate void StatusChangedHandler(object sender, ExceptionEventArgs e);
