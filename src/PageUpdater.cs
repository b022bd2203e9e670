/*
 * Keeps a copy of the page named `pageName` in persistent storage and reports each refresh to
 * parent objects. `UpdatePage` is the entry point. If no local copy exists yet, the bundled copy
 * in streaming assets is loaded through WWW and written to `LocalPath` first. In every path a
 * `RefreshPage` coroutine then runs. It downloads `remoteURL/pageName` and overwrites the local
 * file. Every refresh outcome, success or failure, reaches parents as an `OnPageUpdated` message
 * carrying a bool.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PageUpdater : MonoBehaviour
{
    public string pageName;
    public string remoteURL;

    private string localPath;
    public string LocalPath
    {
        get
        {
            // The path is built on first access and cached, so a `pageName` changed after that
            // first read is not reflected.
            if (string.IsNullOrEmpty(localPath))
	        {
		        localPath = Application.persistentDataPath + "/" + pageName;
	        }
	
	        return localPath;
        }
    }

	
    private IEnumerator RefreshPage()
    {
        WWW request = new WWW(remoteURL + "/" + pageName);
        yield return request;

        // Three outcomes report false: a request error, a response with empty text (nothing is
        // written), or an exception while writing. Only a successful write reports true.
        if (!string.IsNullOrEmpty(request.error))
        {
            Debug.Log("Error loading URL: " + request.error);
            PageUpdated(false);
        } 
        else if(!string.IsNullOrEmpty(request.text))
        {
            try
            {
                File.WriteAllBytes(LocalPath, request.bytes);
                PageUpdated(true);
            }
            catch (System.Exception error)
            {
                Debug.Log(error.ToString());
                PageUpdated(false);
            }
        }
        else
        {
            PageUpdated(false);
        }
        request.Dispose();
    }

    private void CopyDefaultPage()
    {
        // A local copy from an earlier run skips the bundled default and goes straight to the
        // download.
        if (!File.Exists(LocalPath))
        {
            string path = Application.streamingAssetsPath + "/" + pageName;
            this.GetFile(path);
        }
        else
        {
            StartCoroutine("RefreshPage");
        }
    }
	
    private System.Collections.IEnumerator  GetFileAndroid(string path)
    {
	    WWW www = new WWW(path);
       
	    // Polls once per frame until the request completes instead of yielding the WWW object
	    // itself.
	    while (!www.isDone) 
	    {
		    yield return null;
	    }
       
	    if (!string.IsNullOrEmpty(www.error))
	    {
		    Debug.Log("File " + path + " could not be retreieved!");
	    } 
	    else 
	    {
            try
            {
                Debug.Log("File " + path + " retrieved.");
                File.WriteAllBytes(LocalPath, www.bytes);
            }
            catch (System.Exception error)
            {
                Debug.Log(error.ToString());
            }

        }
	    www.Dispose();
		
	    if (File.Exists(LocalPath))
	    {
		  Debug.Log("File written to " + LocalPath);
	    }
	    else
	    {
		    Debug.Log("File could not be written to " + LocalPath + "!");
	    }

	    // The refresh starts even when the bundled copy could not be read or written.
	    StartCoroutine("RefreshPage");
    }


    private void GetFile(string path)
    {
    	StartCoroutine(GetFileAndroid(path));
    }

    public void PageUpdated(bool success)
    {
        // `DontRequireReceiver` means no error is raised when no parent handles the message.
        SendMessageUpwards("OnPageUpdated", success, SendMessageOptions.DontRequireReceiver);
    }

    public void UpdatePage()
    {
        this.CopyDefaultPage();
    }
}
