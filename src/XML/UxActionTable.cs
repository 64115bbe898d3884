/*
 * Declares plain data records for UX steps. UxAction carries an action code, an event condition
 * with its comparison mode, level and platform filters, and optional id lists; UxInfo groups a
 * list of them under an id and a name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UxAction
{
    public const int Act_None = 0;
    public const int Act_Off = 1;
    public const int Act_Focus = 2;
    public const int Act_UnFocus = 3;
    public const int Act_On = 4;
    public const int Act_FocusMsg = 5;
    public const int Act_FocusAll = 6;
    
    public const int EventState_None = -1;

    public const int OS_All = 0;
    public const int OS_Android = 1;
    public const int OS_IOS = 2;
    public const int OS_IOS_GUEST = 3;

    // eventCompare
    public const int Compare_Equal = 0;
    public const int Compare_LessThan = 1;
    public const int Compare_GreaterThan = 2;

    public int     action;
    public int 	   eventType;
    public int 	   eventValue;
    public int 	   eventState;
    
    // GreaterThan 2, LessThan 1, Equal 0
    public int     eventCompare;
    public bool    reloadInstant;

    public int lv;
	public int os;

    /// <summary>
    /// These two lists are not initialized here, so they stay null until assigned, unlike
    /// UxInfo.actions.
    /// </summary>
    public List<int> unfocusIds; 
    public List<int> tutorialmsgs;
    
    public string  funnel;
    public UxAction()
    {
        
    }
}

public class UxInfo
{
    public int id;
	public string name;
    public List<UxAction> actions = new List<UxAction>();
}
