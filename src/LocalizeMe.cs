/*
 * Marker attribute with no data, usable on any target.
 */
using System;

public class LocalizeMe : Attribute { }
