/*
 * Runs the main menu: it slides the menu buttons in from the left, starts, resumes or quits the
 * game, and opens one list window that is shared by Save, Load and Top 10. SaveGame and LoadGame
 * set isSaveGame, and OpenListWindow depends on it to lay out pages. OpenListWindow reads the
 * *.dat2 name files, and CreateNextPage and CreatePreviousPage fill the panel with clickable rows.
 * OnClick records the chosen row, and OKButtonClicked then writes or reads the files for that
 * row's id. Game state travels through PlayerData, which GetGameData fills from the NodeManager,
 * Movement, FoodSpwan, ScoreHandle and GameManager singletons and SetGameData pushes back into
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Static, so it keeps its value when the menu scene is reloaded. NewGame or a successful load
	/// sets it, and Start reads it to decide whether Save and Resume can be used.
	/// </summary>
	private static bool isGameAlreadyLoaded;
	/// <summary>
	/// Top-score rows made by Top10, kept here so CloseListWindow can destroy them.
	/// </summary>
	private List<GameObject> guiTextList = new List<GameObject>();
	/// <summary>
	/// Rows are laid out downward from this y in steps of inputFieldHeight: the first row sits at
	/// -30, the second at -60, and so on.
	/// </summary>
	private float initialInputFieldY = -30;
	private float inputFieldHeight = 30;
	/// <summary>
	/// Next id for a brand-new save. Start loads it from filesData.d, or uses 0 when that file
	/// can't be read, and OKButtonClicked writes the increased value back after each new save.
	/// </summary>
	private static int lastFileId = 0;
	/// <summary>
	/// Save or load rows on the current page; they are destroyed on every page change and when the
	/// window closes.
	/// </summary>
	private List<GameObject> inputFields = new List<GameObject> ();
	public Button savebutton;
	public Button resumebutton;
	private Color selectedColor = new Color (0.92f, 0.22f, 0.89f, 1);
	private Color notSelectedColor = new Color (1, 1, 1, 1);

	public Texture backgroundImage;
	public float enterButtonSpeed;
	/// <summary>
	/// Both half widths are public but are overwritten in Start from the Canvas and from the first
	/// button.
	/// </summary>
	public float halfScreenWidth;
	public float halfButtonWidth;
	private GameObject background;
	/// <summary>
	/// Every Button under Canvas, in hierarchy order; they slide in one after another in this
	/// order.
	/// </summary>
	private Button[] bArr;

	public GameObject textPrefab;
	public GameObject inputFieldPrefab;
	private GameObject guiTextInstance;
	private GameObject inputFieldInstance;


	private Canvas listCanvas;
	private GameObject panel;
	/// <summary>
	/// True in Save mode and false in Load mode. It decides whether rows can be edited, whether a
	/// "New Save Game" row is shown, and what OK does.
	/// </summary>
	private bool isSaveGame;
	private float inputFieldY;
	private GameObject selectedInputField;
	/// <summary>
	/// True only while the "New Save Game" row (fileId -1) is the selected one.
	/// </summary>
	private bool bNewSaveGameSelected;
	/// <summary>
	/// One-based page number; maxPage is never below 1.
	/// </summary>
	private int pageId;
	private int maxPage;
	/// <summary>
	/// Name files sorted ascending by name. Paging walks fileIndex down from the end, so the
	/// highest id is listed first.
	/// </summary>
	private FileInfo[] filesInfo;
	private int fileIndex;
	/// <summary>
	/// Index of the first file shown on the current page; CreatePreviousPage works backward from
	/// it.
	/// </summary>
	private	int startFileIndex;

	/// <summary>
	/// Stretches BackgroundImage to Canvas size on every GUI event. Rect is a struct, so Set
	/// changes only the local copy, and that copy is what feeds sizeDelta.
	/// </summary>
	void OnGUI()
	{
		background = GameObject.Find("BackgroundImage");
		Rect rect = background.GetComponent<RectTransform> ().rect;
		rect.Set(0, 0, GameObject.Find("Canvas").GetComponent<RectTransform> ().rect.width, GameObject.Find("Canvas").GetComponent<RectTransform> ().rect.height);
		background.GetComponent<RectTransform> ().sizeDelta = new Vector2 (rect.width, rect.height);
	}
	void Start()
	{
		bool bFileRead = false;
		string path = Application.persistentDataPath + "/filesData.d";
		// If filesData.d is missing or unreadable, bFileRead stays false and ids start again at 0.
		FilesData data = Singelton<Serializer>.instance.DeserializeFiles(ref bFileRead, path);
		if (bFileRead) 
			lastFileId = data.lastFileId;
		else
			lastFileId = 0;
		listCanvas = GameObject.Find("ListCanvas").GetComponent<Canvas>();
		panel = GameObject.Find("Panel");
		halfScreenWidth = GameObject.Find ("Canvas").GetComponent<RectTransform> ().rect.width / 2;
		bArr = GameObject.Find("Canvas").GetComponentsInChildren<Button>();
		// The first button's width is used for all buttons when working out slide progress.
		halfButtonWidth = bArr [0].GetComponent<RectTransform> ().rect.width / 2;
		// Moves every button to the left edge so that Update can slide them in.
		UpdateButtonInitialPositions ();

		if (isGameAlreadyLoaded) {
			savebutton.interactable = true;
			resumebutton.interactable = true;
		} else {
			savebutton.interactable = false;
			resumebutton.interactable = false;
		}
	}
	void Update()
	{
		UpdateButtonPositions ();
		// Escape closes the list window when it is open; otherwise it tries to go back to the
		// game.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (listCanvas.enabled) {
				CloseListWindow ();
			} else {
				ResumeGame ();
			}
		}
	}

	/* ~~~~~~~~~~ buttons movement ~~~~~~~~~~ */

	public void UpdateButtonInitialPositions() {
		foreach (Button b in bArr)
			UpdateButtonInitialPosition (b);
	}
	void UpdateButtonInitialPosition(Button b) {
		// x = -halfScreenWidth is the Canvas's left edge, because localPosition is measured from
		// the Canvas centre.
		b.transform.localPosition = new Vector3 (-halfScreenWidth, b.transform.localPosition.y, b.transform.localPosition.z);
	}
	/// <summary>
	/// Staggers the slide-in: the loop stops at the first button that has not yet reached 50%, so
	/// each later button waits for the one before it.
	/// </summary>
	public void UpdateButtonPositions() {
		float goalPrecetange = 0.5f;
		for (int i = 0; i < bArr.Length; i++) {
			UpdateButtonPosition (bArr [i]);
			if (IsButtonReachPrecentage (bArr [i], goalPrecetange) == false)
				break;
		}
	}
	/// <summary>
	/// Progress is 0 at x = -(halfScreenWidth + halfButtonWidth) and 1 at x = 0. With 400 and 100,
	/// the start x of -400 gives 0.2 and -250 gives 0.5, so the next button may begin.
	/// </summary>
	bool IsButtonReachPrecentage(Button b, float goalPrecetange) {
		float currentPrecantage = 1 - (b.transform.localPosition.x / -(halfScreenWidth + halfButtonWidth));
		return currentPrecantage >= goalPrecetange;
	}
	void UpdateButtonPosition(Button b) {
		// Covers a fixed fraction of the remaining distance to 0 each frame. With speed 5 and
		// deltaTime 0.02 that is 10%, so the button eases in toward the centre; once the product
		// reaches 1, Lerp snaps it straight to 0.
		b.transform.localPosition = new Vector3 (Mathf.Lerp (b.transform.localPosition.x, 0, enterButtonSpeed * Time.deltaTime)
												, b.transform.localPosition.y, b.transform.localPosition.z);
	}

	/* ~~~~~~~~~~ buttons method ~~~~~~~~~~ */

	public void OnLevelWasLoaded() {
		Singelton<KeyboradHandle>.instance.enabled = false;
	}
	public void NewGame()
	{
		// Marks the game as loaded, so Save and Resume are enabled the next time the menu starts.
		isGameAlreadyLoaded = true;
		Singelton<GameManager>.instance.NewGame();
	}
	public void QuitGame()
	{
		Application.Quit();
	}
	public void ResumeGame()
	{
		// Does nothing before a game has started. After game over it still loads PlayScene, but it
		// skips GameManager.ResumeGame.
		if (Singelton<GameManager>.instance.isGameStart () == false)
			return;
		if (Singelton<GameManager>.instance.isGameOver () == false)
			Singelton<GameManager>.instance.ResumeGame ();
		Singelton<GameManager>.instance.bShouldDisplayInitText = false;
		SceneManager.LoadScene ("PlayScene");
	}

	/* ~~~~~~~~~~ file methods ~~~~~~~~~~ */

	PlayerData GetGameData() {
		PlayerData data = new PlayerData ();
		data.pos = new List<Vector3> ();
		data.offset = new List<Vector3> ();
		data.posCount = Singelton<NodeManager>.instance.NodeCount ();
		for (int i = 0; i < data.posCount; i++) {
			Vector3 pos = Singelton<NodeManager>.instance.nodes.GetList () [i].GetComponent<Node> ().transform.position;
			Vector3 offset = Singelton<NodeManager>.instance.nodes.GetList () [i].GetComponent<Node> ().GetMoveOffset ();
			data.pos.Add (pos);
			data.offset.Add (offset);
		}
		data.track = new List<TrackManager.Turn>();
		data.trackCount = Singelton<NodeManager>.instance.GetTrack ().Count;
		for (int i = 0; i < data.trackCount; i++) {
			TrackManager.Turn turn = Singelton<NodeManager>.instance.GetTrack () [i];
			data.track.Add (turn);
		}
		data.speed = Singelton<Movement>.instance.speed;
		data.foodPos = Singelton<FoodSpwan>.instance.foodInstance.transform.position;
		data.foodIndex = Singelton<FoodSpwan>.instance.foodIndex;
		data.score = Singelton<ScoreHandle>.instance.GetTotalScore ();
		data.isGameOver = Singelton<GameManager>.instance.isGameOver ();
		data.keyCount = Singelton<Movement>.instance.keyCount;
		data.axis = Singelton<Movement>.instance.axis;
		return data;
	}
	void SetGameData(PlayerData data) {
		// Clears the current game first, so the restored nodes replace the old ones instead of
		// being added to them.
		Singelton<GameManager>.instance.ClearGame ();
		for (int i = 0; i < data.posCount; i++) {
			GameObject node = Singelton<NodeManager>.instance.CreateNewNode (data.pos [i]);
			if (i == 0) {
				// The Head tag is set before nodes.Add, because NodeList keeps only objects tagged
				// Node or Head.
				node.tag = "Head";
				Singelton<NodeManager>.instance.headInstance = node;
			}
			node.GetComponent<Node> ().SetMoveOffset (data.offset [i]);
			Singelton<NodeManager>.instance.nodes.Add (node);
		}
		for (int i = 0; i < data.trackCount; i++) {
			// Each turn is rebuilt as a new Turn from the saved position and offset.
			Singelton<NodeManager>.instance.GetTrack().Add (new TrackManager.Turn(data.track[i].position, data.track[i].offset));
		}
		Singelton<Movement>.instance.speed = data.speed;
		// The food is recreated by its saved index and then moved to its saved position.
		GameObject go = Singelton<FoodSpwan>.instance.CreateFoodInstanceByIndex (data.foodIndex);
		Singelton<FoodSpwan>.instance.foodInstance = go;
		Singelton<FoodSpwan>.instance.foodIndex = data.foodIndex;
		go.transform.position = data.foodPos;
		Singelton<ScoreHandle>.instance.SetTotalScore (data.score);
		Singelton<GameManager>.instance.SetGameOver (data.isGameOver);
		Singelton<Movement>.instance.keyCount = data.keyCount;
		Singelton<Movement>.instance.axis = data.axis;
	}
	public void SaveGame()
	{
		isSaveGame = true;
		GameObject.Find ("OKButton").GetComponentInChildren<Text> ().text = "Save";
		OpenListWindow ();
	}
	public void OnValueChanged(string str)
	{
	}
	/// <summary>
	/// Lists up to five rows starting at filesInfo[fileIndex], newest first, and leaves fileIndex on
	/// the first file of the next page. On page 1 of Save the "New Save Game" row uses one of the
	/// five slots, so only four files fit.
	/// </summary>
	void CreateNextPage()
	{
		startFileIndex = fileIndex;
		int j = 1;
		if (isSaveGame) {
			if (pageId == 1) {
				// fileId -1 marks this row as the slot for a new save.
				inputFields.Add (CreateInputField ("New Save Game", -1));
				j++;
			}
		}
		// Ends once fileIndex drops to -1. j counts the page's rows, including the "New Save Game"
		// row.
		while (fileIndex >= 0) {
			FileToScreen (filesInfo [fileIndex]);
			if (j == 5) {
				fileIndex--;
				break;
			}
			fileIndex--;
			j++;
		}
	}
	void CreatePreviousPage()
	{
		// Goes back to the previous page's first index: one page is 5 files, or 4 on page 1 of
		// Save. With 12 files and startFileIndex 6, tempStartFileIndex is 11 and the loop lists
		// indices 11 down to 7.
		int tempStartFileIndex = startFileIndex + 5;
		int tempEndFileIndex = startFileIndex;
		startFileIndex = tempStartFileIndex;
		int j = 1;
		if (isSaveGame) {
			if (pageId == 1) {
				inputFields.Add (CreateInputField ("New Save Game", -1));
				j++;
				// That row uses a slot on page 1, so one fewer file fits. With 10 files in Save
				// mode, page 2 starts at index 5; going back gives 10, then 9, and the loop lists
				// 9 down to 6.
				tempStartFileIndex--;
			}
		}
		fileIndex = tempStartFileIndex;
		// Stops before tempEndFileIndex, the first index of the page being left.
		while (fileIndex > tempEndFileIndex) {
			FileToScreen (filesInfo [fileIndex]);
			if (j == 5) {
				fileIndex--;
				break;
			}
			fileIndex--;
			j++;
		}
	}
	public void OnLeftButtonClick()
	{
		// OK stays off until a row on the new page is clicked.
		GameObject.Find ("OKButton").GetComponent<Button> ().interactable = false;
		inputFieldY = initialInputFieldY;
		GameObject.Find ("RightButton").GetComponent<Button> ().interactable = true;
		// pageId never goes below 1, and Left is disabled on page 1.
		if (pageId > 1)
			pageId -= 1;
		if (pageId == 1)
			GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = false;
		else
			GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = true;
		inputFields.ForEach ((field => Destroy (field)));
		CreatePreviousPage ();
	}
	public void OnRightButtonClick()
	{
		GameObject.Find ("OKButton").GetComponent<Button> ().interactable = false;
		inputFieldY = initialInputFieldY;
		GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = true;
		// pageId never goes above maxPage, and Right is disabled on the last page.
		if (pageId < maxPage)
			pageId += 1;
		if (pageId == maxPage)
			GameObject.Find ("RightButton").GetComponent<Button> ().interactable = false;
		else
			GameObject.Find ("RightButton").GetComponent<Button> ().interactable = true;
		inputFields.ForEach ((field => Destroy (field)));
		CreateNextPage ();
	}

	public void OnClick(GameObject obj)
	{
		if (selectedInputField != null) {
			// Clears the highlight on the previously selected row.
			selectedInputField.GetComponent<InputField>().GetComponent<Image>().color = notSelectedColor;
		}
		selectedInputField = obj;
		InputField inputField = obj.GetComponent<InputField> ();
		// An object without an InputField is still stored as selected, but it gets no highlight
		// and OK stays off.
		if (inputField == null) {
			return;
		}
		bNewSaveGameSelected = false;
		// The new slot row is found by its fileId of -1, which stays while the user types a name.
		if (obj.GetComponent<InputFieldData> ().fileId == -1) {
			bNewSaveGameSelected = true;
		}
		Image img = inputField.GetComponent<Image> ();
		img.color = selectedColor;
		GameObject.Find ("OKButton").GetComponent<Button> ().interactable = true;
	}
	GameObject CreateInputField(string text, int fileId)
	{
		// Places the row at the current inputFieldY under the panel and then moves inputFieldY
		// down one row.
		inputFieldInstance = Instantiate (inputFieldPrefab, new Vector3 (0, inputFieldY, 0), Quaternion.identity) as GameObject;
		inputFieldInstance.transform.SetParent (panel.transform, false);
		inputFieldInstance.GetComponent<InputField>().text = text;
		inputFieldInstance.GetComponent<InputFieldData> ().fileId = fileId;
		if (isSaveGame == false) {
			// In Load mode the InputField is disabled, so names can't be edited; the row can still
			// be clicked through its EventTrigger.
			inputFieldInstance.GetComponent<InputField>().enabled = false;
		}
		inputFieldY += -inputFieldHeight;
		RegisterOnClick (inputFieldInstance);
		return inputFieldInstance;
	}
	void RegisterOnClick(GameObject obj)
	{
		// Objects without an EventTrigger get no click handler.
		EventTrigger trigger = obj.GetComponent<EventTrigger>();
		if (trigger == null) {
			return;
		}
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((eventdata) => OnClick(obj));
		trigger.triggers.Add(entry);
	}
	void RegisterOnEndEditing(GameObject obj)
	{
		EventTrigger trigger = obj.GetComponent<EventTrigger>();
		if (trigger == null) {
			return;
		}
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		// The text is read once, at registration time, so the listener passes that value and not
		// whatever the row shows when it is clicked.
		Text text = obj.GetComponentInChildren<Text> ();
		string str = (text == null) ? string.Empty : text.text;
		entry.callback.AddListener((eventdata) =>  OnEndEditing(str));
		trigger.triggers.Add(entry);
	}
	public void FileToScreen(FileInfo fileInfo)
	{
		// The id comes from the file name: "0007.dat2" gives "0007" and then 7. A name that isn't
		// a number makes Convert.ToInt32 throw.
		int id = Convert.ToInt32 (Path.GetFileNameWithoutExtension (fileInfo.Name));
		string path = fileInfo.FullName;
		bool bFileRead = false;
		FileData data = Singelton<Serializer>.instance.DeserializeFile (ref bFileRead, path);
		// A file that can't be read adds no row.
		if (bFileRead) {
			inputFields.Add (CreateInputField (data.saveName, id));
		}
	}
	void OpenListWindow()
	{
		pageId = 1;
		selectedInputField = null;
		GameObject.Find ("OKButton").GetComponent<Button> ().interactable = false;
		GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = false;
		GameObject.Find ("RightButton").GetComponent<Button> ().interactable = false;
		listCanvas.enabled = true;
		inputFieldY = initialInputFieldY;

		DirectoryInfo dir = new DirectoryInfo (Application.persistentDataPath);
		// Only the .dat2 name files are listed; each one has a matching .dat state file with the
		// same id.
		FileInfo[] info = dir.GetFiles ("*.dat2");
		// Names are padded to four digits, so ordinal order matches numeric order.
		Array.Sort (info, (a, b) => string.CompareOrdinal (a.Name, b.Name));
		filesInfo = info;
		int totalFiles = info.Length;
		if (isSaveGame == true) {
			// In Save mode the "New Save Game" row takes a slot like a file would.
			totalFiles++;
		}
		// For example, 9 files in Save mode make 10 rows and 2 pages. In Load mode with no files
		// the result is 0, which is raised to 1.
		maxPage = Mathf.CeilToInt ((float)totalFiles / 5);
		if (maxPage == 0)
			maxPage = 1;
		if (pageId == maxPage)
			GameObject.Find ("RightButton").GetComponent<Button> ().interactable = false;
		else
			GameObject.Find ("RightButton").GetComponent<Button> ().interactable = true;
		// Starts at the highest id.
		fileIndex = info.Length - 1;
		CreateNextPage ();
		// Resets the row position so the next page starts at the top.
		inputFieldY = initialInputFieldY;
	}
	public void OnEndEditing(string text)
	{
		// Copies the current text of the object named "InputField" into its placeholder.
		GameObject.Find ("InputField").GetComponent<InputField> ().placeholder.GetComponent<Text> ().text = GameObject.Find ("InputField").GetComponent<InputField> ().text;
	}
	void CloseListWindow()
	{
		bNewSaveGameSelected = false;
		listCanvas.enabled = false;
		// Destroys the rows from both kinds of list, since this window is shared by save, load and
		// top scores.
		inputFields.ForEach ((field => Destroy (field)));
		guiTextList.ForEach ((text => Destroy (text)));
	}
	public void BackButtonClicked()
	{
		CloseListWindow ();
	}
	public void OKButtonClicked()
	{
		// A new slot takes the current lastFileId as its id. The counter is then increased and
		// saved at once, so the next new save gets a different id.
		if (isSaveGame == true && bNewSaveGameSelected == true) {
			selectedInputField.GetComponent<InputFieldData> ().fileId = lastFileId;
			lastFileId++;
			FilesData data = new FilesData ();
			data.lastFileId = lastFileId;
			string path = Application.persistentDataPath + "/filesData.d";
			Singelton<Serializer>.instance.Serialize (data, path);
		}
		// OK is enabled only after OnClick, so selectedInputField is set here. For example, id 7
		// gives "0007.dat" for the game state and "0007.dat2" for the save name.
		string filePath = Application.persistentDataPath + "/" + selectedInputField.GetComponent<InputFieldData> ().fileId.ToString().PadLeft(4, '0') + ".dat";
		if (isSaveGame)
		{
			FileData data = new FileData ();
			data.saveName = selectedInputField.GetComponent<InputField> ().text;
			Singelton<Serializer>.instance.Serialize (data, filePath + "2");
			PlayerData pdata = GetGameData ();
			Singelton<Serializer>.instance.Serialize (pdata, filePath);
		}
		else {
			bool bFileRead = false;
			// The state is applied and the game loaded only when the file was read successfully.
			PlayerData pdata = Singelton<Serializer>.instance.Deserialize (ref bFileRead, filePath);
			if (bFileRead) {
				isGameAlreadyLoaded = true;
				SetGameData (pdata);
				Singelton<GameManager>.instance.LoadGame ();
			}
		}
		CloseListWindow ();
	}
	public void LoadGame()
	{
		isSaveGame = false;
		GameObject.Find ("OKButton").GetComponentInChildren<Text> ().text = "Load";
		OpenListWindow ();
	}

	
	// ~~~~~~~~~~~~~~ top 10 ~~~~~~~~~~~~~~

    public void Top10()
	{
		GameObject.Find ("OKButton").GetComponent<Button> ().interactable = false;
		GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = false;
		GameObject.Find ("RightButton").GetComponent<Button> ().interactable = false;
		listCanvas.enabled = true;
		inputFieldY = initialInputFieldY;
		bool bFileRead = false;
		TopScoresData data = Singelton<Serializer>.instance.DeserializeTopScores (ref bFileRead, Application.persistentDataPath + "/topScores.d");
		if (bFileRead) {
			// The scores are kept best first, one row each.
			foreach (int score in data.scores) {
				// Each score is a text row tracked in guiTextList, so CloseListWindow can remove
				// it.
				guiTextInstance = Instantiate (textPrefab, new Vector3 (0, inputFieldY, 0), Quaternion.identity) as GameObject;
				guiTextInstance.transform.SetParent (panel.transform, false);
				guiTextInstance.GetComponent<Text> ().text = score.ToString ();
				inputFieldY += -inputFieldHeight;
				guiTextList.Add (guiTextInstance);
			}
		}
		inputFieldY = initialInputFieldY;
	}
}

/// <summary>
/// Game state written to and read from the NNNN.dat file.
/// </summary>
[Serializable]
public class PlayerData
{
	public int posCount;
	public List<Vector3> pos;
	public List<Vector3> offset;
	public int trackCount;
	public List<TrackManager.Turn> track;
	public Vector3 foodPos;
	public int foodIndex;
	public float speed;
	public int score;
	public bool isGameOver;
	public int keyCount;
	public Movement.AXIS axis;
}

[Serializable]
public class FileData
{
	public string saveName;
}

[Serializable]
public class FilesData
{
	public int lastFileId;
}

[Serializable]
public class TopScoresData
{
	public List<int> scores = new List<int>();
}
