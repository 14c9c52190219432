/*
 * Holds one piece of text per language as public string fields and resolves the current language's
 * text by reflection. The parameterless GetLocalizedString asks MasterObject for the active
 * language, turns it into a name, and reads the field with that exact name; an empty or missing
 * translation falls back to English. A language name with no matching field logs an error and
 * yields an empty string, which that caller then also replaces with English.
 */
using UnityEngine;
using System;
using System.Reflection;

[Serializable]
public class LocalizedStringEntry : ManagedEntry
{
	[DefaultNameField]
	public string 	    English = string.Empty;
	/// <summary>
	/// Fields are found by exact, case-sensitive name from the language's ToString, so renaming one
	/// breaks lookup for that language.
	/// </summary>
	public string 	    Afrikaans = string.Empty;
	public string       Arabic = string.Empty;
	public string       Basque = string.Empty;
	public string       Belarusian = string.Empty;
	public string       Bulgarian = string.Empty;
	public string       Catalan = string.Empty;
	public string       Chinese = string.Empty;
	public string       Czech = string.Empty;
	public string       Danish = string.Empty;
	public string       Dutch = string.Empty;
	public string       Estonian = string.Empty;
	public string       Faroese = string.Empty;
	public string       Finnish = string.Empty;
	public string       French = string.Empty;
	public string       German = string.Empty;
	public string       Greek = string.Empty;
	public string       Hebrew = string.Empty;
	public string       Hungarian = string.Empty;
	public string       Hugarian = string.Empty;
	public string       Icelandic = string.Empty;
	public string       Indonesian = string.Empty;
	public string       Italian = string.Empty;
	public string       Japanese = string.Empty;
	public string       Korean = string.Empty;
	public string       Latvian = string.Empty;
	public string       Lithuanian = string.Empty;
	public string       Norwegian = string.Empty;
	public string       Polish = string.Empty;
	public string       Portuguese = string.Empty;
	public string       Romanian = string.Empty;
	public string       Russian = string.Empty;
	public string       SerboCroatian = string.Empty;
	public string       Slovak = string.Empty;
	public string       Slovenian = string.Empty;
	public string       Spanish = string.Empty;
	public string       Swedish = string.Empty;
	public string       Thai = string.Empty;
	public string       Turkish = string.Empty;
	public string       Ukrainian = string.Empty;
	public string       Vietnamese = string.Empty;
	
	public LocalizedStringEntry()
	{
	}

	//for convenience
	public LocalizedStringEntry( string stringIn )
	{
		English = stringIn;
	}

	public string GetLocalizedString()
	{
        string languageName = MasterObject.instance.GetLanguage().ToString();
        string localized = GetLocalizedString( languageName );
		if( string.IsNullOrEmpty( localized ) )
			return English;
		return localized;
	}
	
	public string GetLocalizedString( string languageName )
	{
		Type objectType = typeof( LocalizedStringEntry );
		// GetField with no binding flags finds only public fields, so the language fields must
		// stay public.
		FieldInfo field = objectType.GetField( languageName );
        if( field != null )
		{
			string strVal = ( string )field.GetValue( this );
            if( !string.IsNullOrEmpty( strVal ) )
                return strVal;
            // A known language with an empty translation returns empty without logging, unlike an
            // unknown name.
            return string.Empty;
        }
        GeneratedPlugin.DebugLogError( "unable to get language field for " + languageName );
        return string.Empty;
	}
}
