/*
 * Keeps a shared static list of names of registered behaviours, with each change made under a
 * lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class cUnusualInterruptDetector
{
    public static void  AddRecipient(MonoBehaviour behaviour)
    {
	    lock(recipientLock)
	    {
		    recipientNames.Add(behaviour.name);
	    }
    }
	
    public static void RemoveRecipient(MonoBehaviour behaviour)
    {
	    lock(recipientLock)
	    {
		    // Removes only the first matching name, since the same name can be added more than
		    // once.
		    recipientNames.Remove(behaviour.name);
	    }
    }
	
    static List<string> recipientNames = new List<string>();
    static UnityEngine.Object recipientLock = new UnityEngine.Object();
}
