using UnityEngine;

/// <summary>
/// Popup menu of up to three clickable options; a click sends that option's method name to the
/// receiver object. FormatOptions fills the arrays that OnGUI indexes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GUIPopup : MonoBehaviour {
	
	Texture textureToDraw;
	Texture selector;
	public string headline;

	public int selected;
	
	public string[] options;
	public string[] methods;
	
	public Rect[] optionsRect;
	public Rect[] selectRect;
	public Rect popupRect;
	
	public bool[] optionsOver;
	
	public GUIStyle popupStyle;
	public GameObject reciever;
	
	/// <summary>
	/// The textures and style come from the GUIPopupHandler on the main camera, so that component
	/// must be there. The style replaces any set in the inspector. The cursor is freed so options
	/// can be clicked.
	/// </summary>
	void Start () {
		textureToDraw = Camera.main.GetComponent<GUIPopupHandler>().guiPopup;
		popupStyle = Camera.main.GetComponent<GUIPopupHandler>().guiStylePopup;
		selector = Camera.main.GetComponent<GUIPopupHandler>().guiSelector;
		
		Screen.lockCursor = false;
		Screen.showCursor = true;
	}
	
	void OnGUI () {
		// Pretty obvious what these do
		GUI.depth = -1000;
		Event e = Event.current;
		
		// Draws the popupbox using the textureToDraw
		GUI.DrawTexture(popupRect, textureToDraw);
		GUI.Label(new Rect(popupRect.x+10, popupRect.y+30, 450, 450), headline, popupStyle);
		
		// This is very cool, it changes according to options.length, basically changes depending on the options being given to the scripts
		if(options.Length > 0)
		{
			// Only lengths 1 to 3 have a case. Any other length draws no option labels and sends
			// nothing.
			switch(options.Length)
			{
				case 1:
					// draws text
					GUI.Label(optionsRect[0], options[0], popupStyle);
					// checks if the mouse is over the text or not
					optionsOver[0] = optionsRect[0].Contains(e.mousePosition);
					// if we are over this text
					if(optionsOver[0])
					{
						// set the selected tag
						selected = 0;
						
						// and if the left mouse button is released here
						if(e.button == 0 && e.type == EventType.MouseUp)
						{
							// Does the method in separate script, this script doesn't control any actions when pressing buttons.
							reciever.SendMessage(methods[selected], SendMessageOptions.RequireReceiver);
						}
					}
					break;
				
				case 2:
					GUI.Label(optionsRect[0], options[0], popupStyle);
					GUI.Label(optionsRect[1], options[1], popupStyle);
					optionsOver[0] = optionsRect[0].Contains(e.mousePosition);
					optionsOver[1] = optionsRect[1].Contains(e.mousePosition);
					
					// When rectangles overlap, the lower index wins. If the mouse is over none,
					// selected keeps its last value, which still places the selector.
					if(optionsOver[0])
					{
						selected = 0;
					}
					else if(optionsOver[1])
					{
						selected = 1;
					}

					if(optionsOver[0] || optionsOver[1])
					{
						// OnGUI runs once per event, so this fires once per left-button release.
						// RequireReceiver logs an error if the receiver has no method of that
						// name.
						if(e.button == 0 && e.type == EventType.MouseUp)
						{
							reciever.SendMessage(methods[selected], SendMessageOptions.RequireReceiver);
						}
					}
					break;
				
				case 3:
					GUI.Label(optionsRect[0], options[0], popupStyle);
					GUI.Label(optionsRect[1], options[1], popupStyle);
					GUI.Label(optionsRect[2], options[2], popupStyle);
					optionsOver[0] = optionsRect[0].Contains(e.mousePosition);
					optionsOver[1] = optionsRect[1].Contains(e.mousePosition);
					optionsOver[2] = optionsRect[2].Contains(e.mousePosition);
					
					if(optionsOver[0])
					{
						selected = 0;
					}
					else if(optionsOver[1])
					{
						selected = 1;
					}
					else if(optionsOver[2])
					{
						selected = 2;
					}

					if(optionsOver[0] || optionsOver[1] || optionsOver[2])
					{
						if(e.button == 0 && e.type == EventType.MouseUp)
						{
							reciever.SendMessage(methods[selected], SendMessageOptions.RequireReceiver);
						}
					}
					break;
			}
			// no matter what it will draw the selector image under the options
			GUI.DrawTexture(selectRect[selected], selector);
		}
	}

	/// <summary>
	/// actions is matched to choices by index and needs at least as many entries. Both arrays are
	/// kept by reference, not copied.
	/// </summary>
	public void FormatOptions (string head, string[] choices, string[] actions, Vector2 optionsPos, GameObject target) {
		// the places where this popup is going to be rendered on screen
		popupRect = new Rect(Screen.width/2-256, Screen.height/2-256, 512, 512);
		// a valuble offset
		float offset = 0.0f;
		
		// auxillary
		reciever = target;
		headline = head;
		
		// setting up the length for all these arrays
		optionsRect = new Rect[choices.Length];
		selectRect = new Rect[choices.Length];
		optionsOver = new bool[choices.Length];
		
		// give the script all the options and the actions they're supposed to send
		options = choices;
		methods = actions;
		
		for(int i=0; i<choices.Length; i++)
		{
			// For example, on a 1024x768 screen the popup starts at (256,128). With optionsPos
			// (40,300), option 0 is at (296,428) and option 1 at (431,428).
			optionsRect[i] = new Rect(popupRect.x+(optionsPos.x+offset), popupRect.y+optionsPos.y, 50, 50);
			// hardcoded values just there as the selector
			selectRect[i] = new Rect(popupRect.x+optionsPos.x+offset-100, popupRect.y+optionsPos.y-32, 256, 128);
			// Options sit 135 px apart. The 256x128 selector is shifted 100 left and 32 up so it
			// sits roughly centred around each 50x50 option.
			offset += 125+10;
		}
	}
}
