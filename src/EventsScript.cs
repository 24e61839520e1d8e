using UnityEngine;

public class EventsScript : MonoBehaviour {

    //Creăm delegate-uri pe care le vom asocia cu evenimente. MoveFileEventHandler ->
    //definim evenimentul ce e specific operației de mutare a fișierelor.
    public delegate void MoveFileEventHandler(object sender, MoveFileEventArgs e);

    /// <summary>
    /// This is null until a handler subscribes, and null again once the last one is removed.
    /// </summary>
    public event MoveFileEventHandler MoveFile;
	// Use this for initialization
	private void Start () {}
	
	// Update is called once per frame
	private void Update () {
        if (Input.GetKeyDown(KeyCode.L)) {
            Debug.Log("L pressed file moved");
            OnMoveFile();
        }
	}

    private void OnMoveFile() { //Triggerăm evenimentul.
        // Invoking with no subscribers would throw a NullReferenceException, hence the check.
        if (MoveFile != null) {
            //this devine parametrul object sender.
            MoveFile(this, new MoveFileEventArgs("NumeFisier", 
                    "C:\\TemporarSursa", "C:\\TemporarDestinatie"));
        }
    }
}


/// <summary>
/// The values are set once in the constructor and exposed only through read-only properties.
/// </summary>
public class MoveFileEventArgs : System.EventArgs {

    string m_FileName = string.Empty;
    string m_SourceFolder = string.Empty;
    string m_DestinationFolder = string.Empty;

    public MoveFileEventArgs(string fileName, string sourceFolder, string destinationFolder) {
        m_FileName = fileName;
        m_SourceFolder = sourceFolder;
        m_DestinationFolder = destinationFolder;
    }

    public string FileName {
        get { return m_FileName; }
    }
    
    public string SourceFolder {
        get { return m_SourceFolder; }
    }
    
    public string DestinationFolder {
        get { return m_DestinationFolder; }
    }
}
