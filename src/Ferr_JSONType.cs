/*
 * Five JSON value kinds: string, number, object, array and bool.
 */
using System;

public enum Ferr_JSONType
{
	String,
	Number,
	Object,
	Array,
	Bool,
}//EOF
