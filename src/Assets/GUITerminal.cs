/*
 * Runs an in-game text terminal: a login prompt first, then a small shell over a directory tree
 * held in memory. Start builds the layout rectangles, the password table, the file texts and a
 * flat list of Directory records that point to their parent by name. Each frame, Update reads
 * keystrokes into inputCommand. On Enter it passes the line to AuthenticateUser until login
 * succeeds, and to EvalCommand after that; both append a reply to the inputTerminal log and clear
 * the line. OnGUI draws that log in a scroll view above a prompt line, and CloseTerminal hands
 * control back to the player and removes this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start and CloseTerminal fetch a PlayerMove from the parent object, and a GUIMessage and an Init
/// from the main camera, without checking for them.
/// </summary>
public class GUITerminal : MonoBehaviour {
	
	// Private variables
	private PlayerMove player;
	private GUIMessage dialogues;
	
	// Public variables
	public bool isLoggedIn;
	/// <summary>
	/// Login has two stages. inputUsername turns true once an accepted name is entered, and
	/// inputPassword and isLoggedIn turn true together once its password matches. A wrong password
	/// clears both flags and returns to the name prompt.
	/// </summary>
	public bool inputUsername;
	public bool inputPassword;
	/// <summary>
	/// AuthenticateUser accepts only this name, because the typed name must equal it as well as
	/// exist in passwd. At Start it also decides which per-user home directory is visible.
	/// </summary>
	public string userName		= "me";
	public string computerName	= "linuxbox";
	public string loggedInUser	= string.Empty;
	/// <summary>
	/// Holds the line being typed; EvalCommand and AuthenticateUser empty it after each Enter.
	/// </summary>
	public string inputCommand	= string.Empty;
	/// <summary>
	/// Holds the scrollback shown in OnGUI. It only grows: each entered line and each reply is
	/// appended after a newline.
	/// </summary>
	public string inputTerminal	= string.Empty;
	/// <summary>
	/// Holds one asterisk per typed password character, kept in step with inputCommand during the
	/// password stage so the prompt never shows the text.
	/// </summary>
	public string passwordHidden= string.Empty;
	public string cursor		= "▮";
	public string cursorText	= string.Empty;
	public List<string> commandList;
	/// <summary>
	/// Holds the name of the current directory, not its path, because it is compared with
	/// Directory.parentFolder, which also holds bare names.
	/// </summary>
	public string currentDirectory = "/";
	/// <summary>
	/// Holds the name of the current directory's parent, or empty text at the root.
	/// </summary>
	public string upDirectory = string.Empty;
	public string directoryPattern;
	public List<Directory> directoryList = new List<Directory>();
	/// <summary>
	/// Points to the Directory record the shell is in; cat searches only its files, and ls without
	/// a parameter lists it.
	/// </summary>
	public Directory thisDirectory;
	public Vector2 inputStringSize;
	public Rect terminalWindowRect;
	public Rect terminalRect;
	public Rect terminalInputRect;
	public Vector2 scrollPosition;
	public GUIStyle terminalStyle;
	public GUISkin terminalSkin;
	/// <summary>
	/// Holds the displayed path, rebuilt from names on each cd (for example "/usr/src"), and used
	/// for the prompt.
	/// </summary>
	public string treeDirectory = "/";
	
	private Texture terminalBg;
	
	// PassWD database
	private Dictionary<string, string> passwd;
	/// <summary>
	/// Each fileContent field is the text given to one or more File objects. cat compares contents
	/// by value against fileContent_systemFile and the clue texts, so files with equal text behave
	/// alike. Fields not assigned in Start keep their serialized values when the File objects
	/// capture them.
	/// </summary>
	public string fileContent_RobertJournal;
	public string fileContent_TheBlackWidow;
	public string fileContent_projectReport;
	public string fileContent_systemFile;
	public string fileContent_annaNewFile;
	public string fileContent_logFile01;
	public string fileContent_logFile02;
	public string fileContent_logFile03;
	public string fileContent_mail01;
	public string fileContent_mail02;
	public string fileContent_mail03;
	public string fileContent_file1;
	public string fileContent_file2;
	public string fileContent_file3;
	public string fileContent_empty;
	public string fileContent_inittab;
	public string fileContent_fstab;
	public string fileContent_passwd;
	public string fileContent_accountingXls;
	public string fileContent_staffEvaluation;
	
	
	/// <summary>
	/// Runs once when the component starts. The rectangles are fractions of the screen size at that
	/// moment and do not follow later resolution changes.
	/// </summary>
	void Start () {
		player 				= (PlayerMove)transform.parent.GetComponent(typeof(PlayerMove));
		dialogues 			= (GUIMessage)Camera.main.GetComponent(typeof(GUIMessage));
		terminalStyle 		= Camera.main.GetComponent<Init>().guiStyleTerminal;
		terminalSkin 		= Camera.main.GetComponent<Init>().guiSkinTerminal;
		terminalBg 			= Camera.main.GetComponent<Init>().guiTerminalBg;
		// Only these words reach the switch in EvalCommand; any other first word prints "Unknown
		// command".
		commandList 		= new List<string>(new string[] {"help", "cd", "ls", "cat", "quit", "exit", "echo", "save", "boobs"});
		directoryPattern 	= "(/\\? |home/\\? |Robert/\\? |Documents/\\? )";
		// Toggles the cursor glyph every 0.4 seconds, starting on the first frame.
		InvokeRepeating("BlinkCursor", 0f, 0.4f);
		
		// At 1920x1080 the window is 864x507.6 pixels at (537.6, 259.2). The log area sits inside
		// it and ends at 66.5% of the screen height, and the 20-pixel input line starts at 67%.
		terminalWindowRect 	= new Rect(0.28f * Screen.width, 0.24f * Screen.height, 0.45f * Screen.width, 0.47f * Screen.height);
		terminalRect 		= new Rect(0.29f * Screen.width, 0.25f * Screen.height, 0.44f * Screen.width, 0.415f * Screen.height);
		terminalInputRect 	= new Rect(0.29f * Screen.width, 0.67f * Screen.height, 0.44f * Screen.width, 20);
		
		Init.showActionCursor = false;
		
		// Only a terminal that starts logged out gets the login banner.
		if(isLoggedIn == false) {
			inputTerminal += computerName + "\nPlease log in.";
		}
		
		// The static flag makes this opening hint play once per run, and only for the default user
		// name; AutoSkipMessage advances it after four seconds.
		if(Init.hasLoggedOnComputer == false && userName == "me") {
			Camera.main.GetComponent<Init>().StartDialogue(new string[] {Init.messagesExtras[2]}, false, 1, 1f, Camera.main.GetComponent<Init>().notes[2], "activateAndRefocus");
			StartCoroutine(AutoSkipMessage());
			Init.hasLoggedOnComputer = true;
		}
		
		// Add throws on a repeated key, so each user name may appear only once.
		passwd = new Dictionary<string, string>();
		passwd.Add("me", "echelon");
		passwd.Add("Robert", "michelangelo");
		passwd.Add("Accounting", "password123");
		passwd.Add("TheBoss", "journey4ever");
		passwd.Add("Anna", "jellyfish");
		
		// File contents
		fileContent_RobertJournal = "I'm growing more weary each day... The walls of my small office is closing in and the shadows are chasing me. I know that she is watching me...";
		fileContent_TheBlackWidow = "I've done some research and it turns out she was my great, great grandmother. I don't know what she wants, but I know that she has done some really bad things during her life. Remember: the light is her weakness.";
		fileContent_systemFile = "Protected file.";
		fileContent_annaNewFile = "I'm so booooooored! asdasfsdgf";
		
		fileContent_empty = "\n";
		
		fileContent_passwd = "\troot:!:0:0::/:/usr/bin/ksh\n\tdaemon:!:1:1::/etc:\n\tbin:!:2:2::/bin:\n\tsys:!:3:3::/usr/sys: \n\tadm:!:4:4::/var/adm:\n\tuucp:!:5:5::/usr/lib/uucp: \n\tguest:!:100:100::/home/guest:\n\tnobody:!:4294967294:4294967294::/:\n\tlpd:!:9:4294967294::/:\n\tlp:*:11:11::/var/spool/lp:/bin/false\n\tinvscout:*:200:1::/var/adm/invscout:/usr/bin/ksh\n\tnuucp:*:6:5:uucp login user:/var/spool/uucppublic:/usr/sbin/uucp/uucico\n\trobert:!:201:1:Robert:/home/Robert:/usr/bin/ksh\n\tanna:*:202:1:Anna:/home/Anna:/usr/bin/ksh\n\taccounting:*:203:1:Accounting:/home/Accounting:/usr/bin/ksh";
		
		fileContent_fstab = "\t/dev/hda2\t/\text2\tdefaults\t1 1\n\t/dev/hdb1\t/home\text2\tdefaults\t1 2\n\t/dev/cdrom\t/media/cdrom\tauto\tro,noauto,user,exec\t0 0\n\t/dev/fd0\t/media/floppy\tauto\trw,noauto,user,sync\t0 0\n\tproc\t/proc\tproc\tdefaults\t0 0\n\t/dev/hda1\tswap\tswap\tpri=42\t0 0";
		
		fileContent_logFile01 = "\t17/11/2012  10:32:29 - Process(2132.1) User(USER_1) Program(runmqchi.exe)\n\tHost(HOST_1) Installation(Installation1)\n\tVRMF(7.1.0.0) QMgr (A.B.C)\n\tAMQ9542: Queue manager is ending.\n\n\tEXPLANATION:\n\tThe program will end because the queue manager is quiescing.\n\tACTION:\n\tNone.\n\t----- amqrimna.c : 931 ------------------------";
		
		fileContent_logFile02 = "\t2012/10/03 04:02:08| storeDirWriteCleanLogs: Starting...\n\t2012/10/03 04:02:08| Finished.  Wrote 0 entries.\n\t2012/10/03 04:02:08| Took 0.0 seconds (   0.0 entries/sec).\n\t2012/10/03 04:02:08| logfileRotate: /var/log/squid/store.log\n\t2012/10/03 04:02:08| logfileRotate: /var/log/squid/access.log\n\t2012/10/03 04:02:08| helperOpenServers: Starting 50 'squid_ldap_auth' processes\n\t2012/10/03 12:17:45| Preparing for shutdown after 12 requests\n\t2012/10/03 12:17:45| Waiting 30 seconds for active connections to finish\n\t2012/10/03 12:17:45| FD 60 Closing HTTP connection\n\t2012/10/03 12:17:45| FD 62 Closing HTTP connection\n\t2012/10/03 12:18:16| Shutting down...\n\t2012/10/03 12:18:16| FD 63 Closing ICP connection\n\t2012/10/03 12:18:16| Closing unlinkd pipe on FD 61\n\t2012/10/03 12:18:16| storeDirWriteCleanLogs: Starting...\n\t2012/10/03 12:18:16| Finished.  Wrote 0 entries.\n\t2012/10/03 12:18:16| Took 0.0 seconds (   0.0 entries/sec).\n\tCPU Usage: 0.143 seconds = 0.046 user + 0.097 sys\n\tMaximum Resident Size: 0 KB\n\tPage faults with physical i/o: 1\n\tMemory usage for squid via mallinfo():\n        total space in arena:    2912 KB\n        Ordinary blocks:         2855 KB     36 blks\n        Small blocks:               0 KB      6 blks\n        Holding blocks:           244 KB      1 blks\n        Free Small blocks:          0 KB\n        Free Ordinary blocks:      56 KB\n        Total in use:            3099 KB 98%\n        Total free:                56 KB 2%\n";
		
		fileContent_logFile03 = "\t<38>gdm(pam_unix)[2919]: session opened for user root by root(uid=0)\n\n\t<37>sshd(pam_unix)[3375]: authentication failure; logname= uid=0 euid=0 tty=ssh ruser= rhost=192.168.2.111  user=root\n\n\t<86>sshd[3375]: Failed password for root from ::ffff:192.168.2.111 port 1770 ssh2\n\n\t<86>sshd[3375]: Accepted password for root from ::ffff:192.168.2.111 port 1770 ssh2";
		
		fileContent_projectReport = "\tFeatures of Visual Basic:\n\n\tVisual Basic is a flexible, high level, structured programming language. \n\n\tVisual Basic includes certain low level features that arenormally available only in assembly or machine language.\n\n\n\tVisual Basic is widely available, commercial interpreter are available for most personal computer, mini computers andmain frames.\n\n\tVisual Basic is largely machined independent. Programswritten in visual basic are easily ported from one computer toanother.\n\n\n\tYour programs interface may include the familiar controlsthat window users already know how to operate-such as command buttons, option list, text boxes and scroll bars.\n\n\tWith just a few mouse actions, you can add anycombination of these controls to a program.\n\n\tAs a result design tasks that used to require many hoursof detailed programming efforts can how be completed in minutes.\n\n\tIn Visual Basic you can quickly design the visual elements of any new programming project.";
		
		fileContent_mail01 = "\tTO:      it@webcom.example\n\tFROM:    robert@webcom.example\n\tSUBJECT: New password\n\n\tBODY:    I seem to have problems logging onto my computer. Could you arrange for a password reset?";
		
		fileContent_mail02 = "\tTO:      robert@webcom.example\n\tFROM:    it@webcom.example\n\tSUBJECT: Re:New password\n\n\tBODY:    Sure thing, Robert. Your new password is \"michelangelo\". Need I remind you to delete this email after you read it? Have a nice day.";
		
		fileContent_mail03 = "\tTO:      all@webcom.example\n\tFROM:    anna@webcom.example\n\tSUBJECT: Kitchen!!!\n\n\tBODY:    Somebody get those god damn nasty milk cartons out of the fridge!They've been there for weeks and are growing hair and mold!! Your mother doesn't work here!!!";
		
		fileContent_staffEvaluation = "\tEmployee name: Robert\n\n\tA valueable asset for Webcom and a skilled programmer. \tHe has proven many times that he is a man of many talents. But lately he \tseems to have been more absent and off than usual. He has been starting \tcoming in late and been using strange excuses for missed deadlines.\tHis office has remained locked for several weeks now, so I haven't been \table to find out if he's hiding something.";
		
		// Add folder structure
		directoryList.Add(new Directory("/", new File[] { new File(".temp", fileContent_systemFile) }, string.Empty, true));
		// The tree is a flat list in which each entry names its parent folder. Lookups use
		// List.Find, which returns the first match, so directory names must stay unique. The root
		// entry added just before has an empty parent and is the only one with isRoot set.
		directoryList.Add(new Directory("bin", new File[] { 
			new File("ping", fileContent_systemFile),
			new File("cp", fileContent_systemFile),
			new File("mv", fileContent_systemFile),
			new File("ls", fileContent_systemFile),
			new File("grep", fileContent_systemFile),
			new File("cat", fileContent_systemFile),
			new File("tar", fileContent_systemFile),
			new File("kill", fileContent_systemFile),
			new File("echo", fileContent_systemFile)
		}, "/", false));
		// Folders with no files, such as home, usr and var, still list their child folders through
		// ls, because children are found by scanning for entries whose parentFolder equals this
		// name.
		directoryList.Add(new Directory("home", new File[] { }, "/", false));
		directoryList.Add(new Directory("usr", new File[] { }, "/", false));
		directoryList.Add(new Directory("dev", new File[] { 
			new File("fd0", fileContent_systemFile),
			new File("hda", fileContent_systemFile),
			new File("hdb", fileContent_systemFile),
			new File("cdrom", fileContent_systemFile)
		}, "/", false));
		directoryList.Add(new Directory("var", new File[] { }, "/", false));
		directoryList.Add(new Directory("etc", new File[] { 
			new File("inittab", fileContent_inittab),
			new File("fstab", fileContent_fstab),
			new File("passwd", fileContent_passwd),
		}, "/", false));
		directoryList.Add(new Directory("doc", new File[] { 
			new File("file1", fileContent_file1),
			new File("file2", fileContent_file2),
			new File("file3", fileContent_file3)
		}, "usr", false));
		directoryList.Add(new Directory("share", new File[] { new File(".temp", fileContent_empty) }, "usr", false));
		directoryList.Add(new Directory("src", new File[] { new File(".temp", fileContent_empty) }, "usr", false));
		directoryList.Add(new Directory("include", new File[] { }, "usr", false));
		directoryList.Add(new Directory("kernel", new File[] { new File(".temp", fileContent_empty) }, "src", false));
		directoryList.Add(new Directory("log", new File[] { 
			new File("log00001.txt", fileContent_logFile01),
			new File("log00002.txt", fileContent_logFile02),
			new File("log00003.txt", fileContent_logFile03)
		}, "var", false));
		directoryList.Add(new Directory("mail", new File[] {
			new File("outgoing00001.txt", fileContent_mail01),
			new File("outgoing00002.txt", fileContent_mail02),
			new File("outgoing00003.txt", fileContent_mail03)
		}, "var", false));
		directoryList.Add(new Directory("spool", new File[] { 
			new File("dellPrinter", fileContent_systemFile)
		}, "var", false));
		// Visibility is decided here from userName: this directory is hidden unless the user is
		// the one it is named for. cd, ls and cat all treat hidden directories as absent.
		directoryList.Add(new Directory("Robert", new File[] { 
			new File("journal.txt", fileContent_RobertJournal),
			new File("the_black_widow.txt", fileContent_TheBlackWidow),
			new File("project_report.odt", fileContent_projectReport)
		}, "home", false, userName == "Robert" ? false : true));
		directoryList.Add(new Directory("Me", new File[] { }, "home", false, userName == "me" ? false : true));
		directoryList.Add(new Directory("Accounting", new File[] { 
			new File("statement_of_account.xls", fileContent_accountingXls)
		}, "home", false));
		directoryList.Add(new Directory("Anna", new File[] {
			new File(".temp", fileContent_systemFile),
			new File("newFile.txt", fileContent_annaNewFile)
		}, "home", false));
		directoryList.Add(new Directory("TheBoss", new File[] {
			new File("staff_evaluation.odt", fileContent_staffEvaluation)
		}, "home", false));
		
		// The shell starts at the first entry in the list. That entry must stay the root, because
		// cd also falls back to index 0 at the root.
		thisDirectory = directoryList[0];
	}
	/// <summary>
	/// Waits four seconds, then advances the dialogue on the main camera if that camera has a
	/// GUIMessage.
	/// </summary>
	IEnumerator AutoSkipMessage() {
		yield return new WaitForSeconds(4);
		if(Camera.main.GetComponent<GUIMessage>()) {
			Camera.main.GetComponent<GUIMessage>().NextMessage();
		}
	}
	
	/// <summary>
	/// Rebuilds the prompt text before handling this frame's keys. It then processes, in order,
	/// each character Unity reports in Input.inputString, so several keys typed in one frame are
	/// all handled.
	/// </summary>
	void Update () {
		
		if(!isLoggedIn) {
			if(!inputUsername && !inputPassword) {
				cursorText = "Username: " + inputCommand;
			}
			else if(inputUsername && !inputPassword) {
				cursorText = "Password: " + passwordHidden;
			}
		}
		else {
			// At /home the prompt shortens to "~$". Elsewhere it shows the path, for example
			// "/usr/src$ls" while ls is being typed.
			cursorText = treeDirectory == "/home" ? "~$" + inputCommand : treeDirectory + "$" + inputCommand;
		}
		
		foreach(char key in Input.inputString) {
			// Backspace removes the last character and does nothing on an empty line. During the
			// password stage it also shortens the asterisk mask, so the mask and the line keep the
			// same length.
			if(key == '\b') {
				if(inputCommand.Length != 0) {
					inputCommand = inputCommand.Substring(0, inputCommand.Length - 1);
					
					if(inputUsername && !inputPassword) {
						passwordHidden = passwordHidden.Substring(0, passwordHidden.Length - 1);
					}
				}
			}
			else if(key == '\n' || (key == '\r' && inputCommand.Length > 0)) {
				if(Application.isEditor)
					print("Command entered: " + inputCommand);
				
				// Before login, the typed name is echoed into the log but the password is not; for
				// the password only the reply from AuthenticateUser is shown.
				if(isLoggedIn == false) {
					if(!inputUsername && !inputPassword) {
						inputTerminal += "\n" + inputCommand;
						inputTerminal += "\n" + AuthenticateUser(inputCommand);
					}
					else if(inputUsername && !inputPassword) {
						inputTerminal += "\n" + AuthenticateUser(inputCommand);
					}
				}
				else {
					// Once logged in, each line is echoed as user@computer:command before its
					// reply.
					inputTerminal += "\n" + userName + "@" + computerName + ":" + inputCommand;
					inputTerminal += "\n" + EvalCommand(inputCommand);
				}
				// Measures the whole log in the terminal style, so AutoScroll knows how tall it
				// has grown.
				inputStringSize = terminalStyle.CalcSize(new GUIContent(inputTerminal));
				AutoScroll();
            }
			else {
				// Printable keys are taken only while no dialogue message is queued; text typed
				// during a dialogue is dropped.
				if(dialogues.messageList.Count == 0) {
					if(inputUsername && !inputPassword) {
						passwordHidden += "*";
					}
					inputCommand += key;
				}
			}
		}
	}
	/// <summary>
	/// Called by InvokeRepeating; alternates between the block glyph and empty text.
	/// </summary>
	void BlinkCursor() {
		cursor = cursor == "▮" ? string.Empty : "▮";
	}
	/// <summary>
	/// Splits the line at its first space into command and parameter: "ls usr/doc" gives "ls" and
	/// "usr/doc". It runs the matching case and returns the text to append, clearing inputCommand
	/// before returning. cd and cat read their argument from the raw input at a fixed offset
	/// instead of from param.
	/// </summary>
	string EvalCommand(string input) {
		string output	= string.Empty;
		string inputCmd	= string.Empty;
		string param	= string.Empty;
		if(input.IndexOf(" ") > -1) {
			inputCmd = input.Substring(0, input.IndexOf(" "));
			param = input.Substring(input.IndexOf(" ") + 1);
		}
		else {
			inputCmd = input;
		}
		
		if(Application.isEditor) {
			print("Input: " + inputCmd);
			print("Param: " + param);
		}
		
		if(commandList.Contains(inputCmd)) {
			switch(inputCmd) {
				case "cd": {
					try {
						string[] dirSteps;
						Directory directory = null;
						
						// Skips the leading "cd ". A bare "cd" makes Substring throw, and the
						// catch below reports "No such file or directory".
						string dir = input.Substring(3);
						
						
						// Moving up finds the parent as the first directory whose name contains
						// the parent's name. The displayed path drops its last segment but never
						// goes below "/": "/usr/src" becomes "/usr", and "/usr" becomes "/".
						if (dir == ".." && currentDirectory != "/") {
							currentDirectory = thisDirectory.parentFolder;
							directory = directoryList.Find(delegate(Directory d) {
								return d.directoryName.IndexOf(currentDirectory) > -1;
							});
							if(directory != null) {
								thisDirectory = directory;
								upDirectory = thisDirectory.parentFolder;
								treeDirectory = treeDirectory.Substring(0, Math.Max(1, treeDirectory.LastIndexOf('/')));
							}
						}						
						else {
							// Each slash-separated step is applied in turn against the current
							// directory. From the root, "cd usr/src" first enters usr, then src,
							// and outputs "/usr/src".
							dirSteps = dir.Split('/');
							if(Application.isEditor) {
								print("dir: " + dir);
							}
							if(dirSteps.Length == 0) {
								directory = directoryList.Find(delegate(Directory d) {
									return d.directoryName == dir;
								});
								if(directory != null && directory.parentFolder == currentDirectory && directory.isHidden == false) {
									upDirectory = currentDirectory;
									currentDirectory = dir;
									thisDirectory = directory;
									if(currentDirectory == "/") {
										treeDirectory = currentDirectory;
									}
									else if(upDirectory == "/") {
										treeDirectory = "/" + currentDirectory;
									}
									else {
										treeDirectory = treeDirectory + "/" + currentDirectory;
									}
									output = treeDirectory;
								}
								else {
									output = "No such file or directory";
								}
							}
							else {
								// A step moves only into a visible child of the current directory.
								// A failing step sets the error text, but the steps before it stay
								// applied, so the shell can end partway along the path.
								for(int i = 0; i < dirSteps.Length; i ++) {
									if(dirSteps[i] == "..") {
										if(currentDirectory != "/") {
											currentDirectory = thisDirectory.parentFolder;
											directory = directoryList.Find(delegate(Directory d) {
												return d.directoryName.IndexOf(currentDirectory) > -1;
											});
											if(directory != null) {
												thisDirectory = directory;
												upDirectory = thisDirectory.parentFolder;
												treeDirectory = treeDirectory.Substring(0, Math.Max(1, treeDirectory.LastIndexOf('/')));
											}
										}
										else {
											// At the root, ".." stays at the root:
											// currentDirectory resets to "/" and the displayed
											// path is left as it is.
											directory = directoryList[0];
											currentDirectory = "/";
											upDirectory = string.Empty;
										}
									}
									else {
										directory = directoryList.Find(delegate(Directory d) {
											return d.directoryName == dirSteps[i];
										});
										// Comparing with thisDirectory keeps a step that names the
										// current directory from re-entering it.
										if(directory != null && directory != thisDirectory && directory.parentFolder == currentDirectory && directory.isHidden == false) {
											upDirectory = currentDirectory;
											currentDirectory = dirSteps[i];
											thisDirectory = directory;
											if(upDirectory == "/") {
												treeDirectory = "/" + currentDirectory;
											}
											else {
												treeDirectory = treeDirectory + "/" + currentDirectory;
											}
											output = treeDirectory;
										}
										else {
											output = "No such file or directory";
										}
									}
								}
							}
						}
					}
					catch(Exception e) {
						if(Application.isEditor)
							print("error: " + e);
						// Any exception during path handling becomes the same not-found message;
						// details are printed only in the editor.
						output = "No such file or directory";
					}
					break;
				}
				// Lists the current directory, or the one named by the parameter. A single name is
				// looked up anywhere in the tree, wherever the shell is. With several steps, each
				// step after the first must have the previous step or the current directory as its
				// parent, and the last step is listed. A missing step throws on its null record
				// and is caught as an error.
				case "ls": {
					Directory directory = thisDirectory;
					bool error = false;
					if(param.Length > 0) {
						string[] dirSteps = param.Split('/');
						try {
							if(dirSteps.Length == 1) {
								directory = directoryList.Find(delegate(Directory d) {
									return d.directoryName == param;
								});
								if(directory == null || directory.isHidden == true) {
									error = true;
								}
							}
							else {
								Directory stepDirectory = null;
								for(int i = 0; i < dirSteps.Length; i ++) {
									stepDirectory = directoryList.Find(delegate(Directory d) {
										return d.directoryName == dirSteps[i];
									});
									if(i >= 1) {
										// && binds tighter than ||, so a step fails if its parent
										// matches neither the previous step nor the current
										// directory, or if it is hidden.
										if(stepDirectory.parentFolder != dirSteps[i-1] && stepDirectory.parentFolder != currentDirectory || stepDirectory.isHidden == true) {
											error = true;
										}
										else {
											directory = directoryList.Find(delegate(Directory d) {
												return d.directoryName == dirSteps[dirSteps.Length - 1];
											});
										}
									}
								}
							}
						}
						catch(Exception e) {
							if(Application.isEditor)
								print("error: " + e);
							error = true;
						}
					}
					
					// Files are listed one per line, each tab-indented, followed by child folders
					// on one line with a trailing slash. For example, "ls var" from any location
					// lists the log, mail and spool folders and no files.
					if(error == false) {
						if(directory.directoryFiles.Length > 0 && directory.isHidden == false) {
							foreach(File f in directory.directoryFiles) {
								output += "\t" + f.fileName + "\n";
							}
						}
						else {
							// A directory without files starts from empty text, so only its
							// folders appear.
							output = string.Empty;
						}
						foreach(Directory d in directoryList) {
							if(d.parentFolder == directory.directoryName && d.isHidden == false) {
								output += "\t" + d.directoryName + "/   ";
							}
						}
					}
					else {
						output = "Directory does not exist!";
					}
					break;
				}
				case "cat": {
					try {
						// Skips the leading "cat ". Only files in the current directory are
						// searched, and a bare "cat" throws, which gives "File does not exist!".
						string f = input.Substring(4);
						bool fileFound = false;
						for(int i = 0; i < thisDirectory.directoryFiles.Length; i ++) {
							// A file whose text equals fileContent_systemFile counts as protected
							// and is reported the same way as a missing one.
							if(thisDirectory.directoryFiles[i].fileName == f && thisDirectory.directoryFiles[i].fileContent != fileContent_systemFile && thisDirectory.isHidden == false) {
								output = thisDirectory.directoryFiles[i].fileContent + "\n---end of output";
								fileFound = true;
								// Each read of one of the three clue texts adds one to
								// Init.cluesFound, and reading the same file again adds again.
								Init.cluesFound += thisDirectory.directoryFiles[i].fileContent == fileContent_TheBlackWidow ? 1 : 0;
								Init.cluesFound += thisDirectory.directoryFiles[i].fileContent == fileContent_RobertJournal ? 1 : 0;
								Init.cluesFound += thisDirectory.directoryFiles[i].fileContent == fileContent_staffEvaluation ? 1 : 0;
							}
						}
						if(!fileFound) {
							output = "File does not exist or is protected!";
						}
					}
					catch(Exception e) {
						if(Application.isEditor)
							print("error: " + e);
						output = "File does not exist!";
					}
					break;
				}
				case "echo": {
					// Counts the quotes in the whole line; exactly two are needed. echo "hi there"
					// splits the parameter into an empty part, "hi there" and another empty part,
					// and prints the middle one.
					int n = input.Split('\"').Length - 1;
					if (n == 2) {
						string[] str = param.Split('\"');
						if (str.Length > 0)
							output = str[1];
						else {
							output = "Unknown command: " + input;
						}
					}
					else {
						output = "Unknown command: " + input;
					}
					break;
				}
				case "help": {
					output = "\tcd: change directory\n\tls [FILE]: list directory contents\n\tcat [FILE]: concatenate files and print on the standard output\n\techo [STRING]: display a line of text\n\tsave: save current game state into memory\n\tquit/exit: end terminal session";
					break;
				}
				// Prints a line of its own followed by the same command list as help.
				case "boobs": {
					output = "Here's your boobs Markiplier ;-)\n\tcd: change directory\n\tls [FILE]: list directory contents\n\tcat [FILE]: concatenate files and print on the standard output\n\techo [STRING]: display a line of text\n\tsave: save current game state into memory\n\tquit/exit: end terminal session\n";
					break;
				}
				// quit and exit return empty output. Unity destroys the component at the end of
				// the frame, so Update still appends and measures the reply.
				case "quit": {
					CloseTerminal();
					break;
				}
				case "exit": {
					CloseTerminal();
					break;
				}
				// Saving goes through the Init component on the main camera.
				case "save": {
					Camera.main.GetComponent<Init>().SaveGame();
					output = "Game state saved!";
					break;
				}
			}
		}
		else {
			output = "Unknown command: " + input;
		}
		
		// Clearing the line here is what leaves the input empty for the next command.
		inputCommand = string.Empty;
		return output;
	}
	/// <summary>
	/// Handles one login stage per call. First comes the name, which must be a passwd key and equal
	/// userName; then the password, which is compared with the stored one for that name. Success
	/// sets isLoggedIn, a bad password returns to the name stage, and the line is cleared either
	/// way.
	/// </summary>
	string AuthenticateUser(string input) {
		string output = string.Empty;
		
		if(!inputUsername && !inputPassword) {
			if(passwd.ContainsKey(input) && input == userName) {
				print("username exists");
				inputUsername = true;
				output = "Login attempt for " + input;
				loggedInUser = input;
				userName = loggedInUser;
			}
			else {
				output = "Bad login attempt";
			}
		}
		else if(inputUsername && !inputPassword) {
			// The name stage has set loggedInUser, so the key is present here.
			if(passwd[loggedInUser] == input) {
				inputPassword = true;
				isLoggedIn = true;
				output = "Welcome, " + loggedInUser + "\nType 'help' for list of commands";
			}
			else {
				output = "Bad login attempt";
				inputUsername = false;
				inputPassword = false;
			}
			// The asterisk mask is emptied after every password attempt, whether it matched or
			// not.
			passwordHidden = string.Empty;
		}
		inputCommand = string.Empty;
		return output;
	}
	/// <summary>
	/// Once the log is taller than the view minus a 20-pixel margin, this sets the vertical scroll
	/// to the full text height so the newest lines are shown.
	/// </summary>
	void AutoScroll() {
		if(inputStringSize.y > terminalRect.height - 20) {
			scrollPosition = new Vector2(0f, inputStringSize.y);
		}
	}
	/// <summary>
	/// Tweens the main camera's field of view from its current value to 50 over 2.5 seconds with
	/// cubic easing, calling AnimateFieldOfView on the camera at each step. It then gives the view
	/// back to the player, ends the cutscene, hides and locks the mouse, and removes only this
	/// component, not its GameObject.
	/// </summary>
	public void CloseTerminal() {
		iTween.ValueTo(Camera.main.gameObject, iTween.Hash(
			"from", Camera.main.fieldOfView,
			"to", 50,
			"time", 2.5f,
			"onupdate", "AnimateFieldOfView",
			"onupdatetarget", Camera.main.gameObject,
			"easetype", iTween.EaseType.easeInOutCubic
		));
		
		player.isLookingAt = false;
		Init.cutScene = false;
		Screen.showCursor = false;
		Screen.lockCursor = true;
		Destroy(gameObject.GetComponent(typeof(GUITerminal)));
	}
	/// <summary>
	/// Draws the background, then the log as a label inside a scroll view bound to scrollPosition,
	/// then the prompt with the blinking cursor. The TextField's returned text is ignored, so all
	/// typing comes through Update.
	/// </summary>
	void OnGUI() {
		GUI.DrawTexture(terminalWindowRect, terminalBg);
		
		GUI.skin = terminalSkin;
		
		GUILayout.BeginArea(terminalRect);
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, 
			GUILayout.Width(terminalRect.width), 
			GUILayout.Height(terminalRect.height), 
			GUILayout.ExpandHeight(true)
		);
		
		GUILayout.Label(inputTerminal);
		
		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
		
		GUI.TextField(terminalInputRect, "> " + cursorText + cursor, terminalStyle);
		
	}
}
/// <summary>
/// A folder record in the flat tree. Its parent is a bare name ("/" for top-level folders, empty
/// for the root), and isHidden makes cd, ls and cat treat it as absent.
/// </summary>
public class Directory {

 	public string directoryName;
 	public File[] directoryFiles;
 	public string parentFolder;
 	public bool isRoot;
 	public bool isHidden;
 	
 	/// <summary>
 	/// The four-argument form leaves the directory visible.
 	/// </summary>
 	public Directory(string name, File[] files, string parent, bool root) : this(name, files, parent, root, false)
 	{
 	}

 	public Directory(string name, File[] files, string parent, bool root, bool hidden)
 	{
   		directoryName = name;
   		directoryFiles = files;
   		parentFolder = parent;
   		isRoot = root;
   		isHidden = hidden;
 	}
}
/// <summary>
/// A named text. cat prints fileContent and compares it by value to decide protection and clue
/// counting.
/// </summary>
public class File {
	
 	public string fileContent;
 	public string fileName;
	
 	public File(string name, string content)
 	{
   		fileName = name;
   		fileContent = content;
 	}
}
