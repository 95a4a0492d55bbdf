/*
 * A Unity test screen that edits a set of fields through immediate-mode GUI widgets, writes them
 * to one of three save slots through SaveSystem, and reads them back for display. OnGUI rebuilds
 * every widget on each GUI event and writes each widget's return value straight back into its
 * field, so the fields always hold what the user last set. The slot buttons call Save or Load with
 * the same slot name, and both use the same string keys. Load fills a separate set of fields that
 * the right-hand column shows, while the editable fields stay unchanged.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
/// <summary>
/// MonoBehaviour, so Unity calls OnGUI itself. Save and Load run only from that method's buttons.
/// </summary>
public class Example : MonoBehaviour
{
	/// <summary>
	/// OnGUI calls Translate on this every GUI event, and Save and Load pass it on, so it has to be
	/// assigned before the screen is drawn.
	/// </summary>
	public Transform transformExample;
	/// <summary>
	/// Written by Save under the key "Quat". No widget here changes it, so it keeps its inspector
	/// value.
	/// </summary>
	public Quaternion quat = Quaternion.identity;
	/// <summary>
	/// The colour sliders rebuild this with alpha fixed at 1. Load puts the loaded colour on the
	/// cube's material, not back into this field.
	/// </summary>
	public Color transformColor = Color.black;
	public Vector2 vec2 = Vector2.zero; 
	public Vector3 vec3 = Vector3.zero; 
	/// <summary>
	/// The lists start empty, so their GUI rows draw no widgets unless the inspector adds items.
	/// Only the first five items get widgets.
	/// </summary>
	public List<int> intList = new List<int>();
	public List<float> floatList = new List<float>();
	public List<bool> boolList = new List<bool>();
	public List<string> stringList = new List<string>();
	/// <summary>
	/// Each array holds five elements, which matches the five widget slots per row in OnGUI.
	/// </summary>
	public int[] intArray = new int[5] {10, 20, 30, 40, 50};
	public float[] floatArray = new float[5] {10.5f, 20.5f, 30.5f, 40.5f, 50.5f};
	public bool[] boolArray = new bool[5] {false, true, true, true, false};
	public string[] stringArray = new string[5] { "SA1", "SA2", "SA3", "SA4", "SA5" };	
	/// <summary>
	/// The three scalar fields below are edited by the single-value widgets near the bottom of the
	/// left column.
	/// </summary>
	private int inty;
	private float floaty;
	private bool booly;
	/// <summary>
	/// The eight strings from here on hold the comma-joined text that Load builds from the list and
	/// array data it reads back. Only the right-hand column shows them.
	/// </summary>
	private string iLS = string.Empty;
	private string fLS = string.Empty;
	private string bLS = string.Empty;
	private string sLS = string.Empty;
	private string iAS = string.Empty;
	private string fAS = string.Empty;
	private string bAS = string.Empty;
	private string sAS = string.Empty;
	private string stringy = string.Empty;
	/// <summary>
	/// The loaded copies are kept apart from the edited fields, so the screen can show both sides
	/// at once.
	/// </summary>
	private int intyLoad; 
	private float floatyLoad;
	private bool boolyLoad;
	private string stringyLoad = string.Empty;
	private Vector2 vec2Load = Vector2.zero;
	private string vec2String = string.Empty;
	private Vector3 vec3Load = Vector3.zero;
	private string vec3String = string.Empty;
	/// <summary>
	/// Set by the first Load and never cleared. It gates the right-hand column.
	/// </summary>
	private bool loaded;

	void OnGUI ()
	{
		// Pixel layout constants. col2 uses integer division on Screen.width, so a width of 801
		// gives 801/2 = 400, plus 25, for x = 425.
		float rowsTop = 35f;
		float edgeMargin = 10f;
		float col2 = (Screen.width / 2) + 25;
		float labelWidth = 52;
		float rowHeight = 18f;
		float widgetHeight = 18f;
		float labelHeight = 23f;
		float spacing = 5;
		float slotButtonsOffset = 80;

		// Style used only by the two "Save All" and "Load All" headings: white 18-point text.
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.fontSize = 18;
		GUI.Label (new Rect (edgeMargin, rowHeight - spacing, labelWidth, labelHeight), "Save All:", style);
		GUI.Label (new Rect (col2, rowHeight - spacing, labelWidth, labelHeight), "Load All:", style);
		// The slot buttons are 23 px squares placed 28 px apart (23 + 5). Save buttons sit at x =
		// 90, 118 and 146 in the left column, and the Load buttons use the same offsets from col2.
		if (GUI.Button (new Rect (edgeMargin + slotButtonsOffset, rowHeight - spacing, labelHeight, labelHeight), "1")){
			Save("SavedGame1");
		}
		if (GUI.Button (new Rect (col2 + slotButtonsOffset, rowHeight - spacing, labelHeight, labelHeight), "1")){
			Load("SavedGame1");
		}
		if (GUI.Button (new Rect (edgeMargin + slotButtonsOffset + labelHeight + spacing, rowHeight - spacing, labelHeight, labelHeight), "2")){
			Save("SavedGame2");
		}
		if (GUI.Button (new Rect (col2 + slotButtonsOffset + labelHeight + spacing, rowHeight - spacing, labelHeight, labelHeight), "2")){
			Load("SavedGame2");
		}
		if (GUI.Button (new Rect (edgeMargin + slotButtonsOffset + (labelHeight * 2f) + (spacing * 2f), rowHeight - spacing, labelHeight, labelHeight), "3")){
			Save("SavedGame3");
		}
		if (GUI.Button (new Rect (col2 + slotButtonsOffset + (labelHeight * 2f) + (spacing * 2f), rowHeight - spacing, labelHeight, labelHeight), "3")){
			Load("SavedGame3");
		}

		//IntList
		GUI.Label (new Rect (edgeMargin, rowsTop + rowHeight - spacing, labelWidth, labelHeight), "Int List: ");
		// Widget i sits at x = 52 + 10 + 65i, so i = 2 gives 192. Its value label sits 35 px to
		// the right of the slider. Items past index 4 are skipped.
		for (int i = 0; i < intList.Count; i++){
			float rowLabelWidth = labelWidth;
			if (i <= 4){
				// GUI.HorizontalSlider returns a float, so RoundToInt keeps the int list at whole
				// numbers from 0 to 100.
				intList[i] = Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (60 * i), rowsTop + rowHeight, 30, widgetHeight), intList[i], 0, 100));
				GUI.Label (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + 35 + (60 * i), rowsTop + rowHeight - spacing, 30, labelHeight), intList[i].ToString());
			}
		}
		
		//FloatList
		GUI.Label (new Rect (edgeMargin, (rowsTop) + (rowHeight * 2) + spacing - spacing, 65, labelHeight), "Float List: ");
		for (int i = 0; i < floatList.Count; i++){
			float rowLabelWidth = 65;
			if (i <= 4){
				// The float slider is not rounded, so ToString can show long fractions in the 30
				// px label.
				floatList[i] = GUI.HorizontalSlider (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (60 * i), (rowsTop) + (rowHeight * 2) + spacing, 30, widgetHeight), floatList[i], 0, 100);
				GUI.Label (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + 35 + (60 * i), (rowsTop) + (rowHeight * 2) + spacing - spacing, 30, labelHeight), floatList[i].ToString());
			}
		}
		
		//BoolList
		GUI.Label (new Rect (edgeMargin, (rowsTop) + (rowHeight * 3) + (spacing * 2) - spacing, 65, labelHeight), "Bool List: ");
		// Toggles are 15 px wide and 5 px apart, so toggle i starts at x = 75 + 20i.
		for (int i = 0; i < boolList.Count; i++){
			float rowLabelWidth = 65;
			float widgetWidth = 15;
			if (i <= 4){
				boolList[i] = GUI.Toggle (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (widgetWidth * i), (rowsTop) + (rowHeight * 3) + spacing, widgetWidth, widgetHeight), boolList[i], string.Empty);
			}
		}
		
		//StringList
		GUI.Label (new Rect (edgeMargin, (rowsTop) + (rowHeight * 4) + (spacing * 3) - spacing, 68, labelHeight), "String List: ");
		for (int i = 0; i < stringList.Count; i++){
			float rowLabelWidth = 68;
			float widgetWidth = 65;
			if (i <= 4){
				// The maxLength of 5 cuts typed text to five characters, and the result is stored
				// back into the list on every event.
				stringList[i] = GUI.TextField (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (widgetWidth * i), (rowsTop) + (rowHeight * 4) + (spacing * 2) + 1, widgetWidth, widgetHeight + 3), stringList[i], 5);
			}
		}
		
		//IntArray
		GUI.Label (new Rect (edgeMargin, (rowsTop) + (rowHeight * 7) + (spacing * 6) - spacing, 60f, labelHeight), "Int Array: ");
		for (int i = 0; i < intArray.Length; i++){
			float rowLabelWidth = 60f;
			if (i <= 4){
				// Same layout and 0 to 100 rounding as the int list, applied to the fixed
				// five-element array.
				intArray[i] = Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (60 * i), (rowsTop) + (rowHeight * 7) + (spacing * 6), 30, widgetHeight), intArray[i], 0, 100));
				GUI.Label (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + 35 + (60 * i), (rowsTop) + (rowHeight * 7) + (spacing * 6) - spacing, 30, labelHeight), intArray[i].ToString());
			}
		}
		
		//FloatArray
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 8) + (spacing * 7) - spacing, 74, labelHeight), "Float Array: ");
		for (int i = 0; i < floatArray.Length; i++){
			float rowLabelWidth = 74;
			if (i <= 4){
				// Unrounded float values, as in the float list row.
				floatArray[i] = GUI.HorizontalSlider (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (60 * i), rowsTop + (rowHeight * 8) + (spacing * 7), 30, widgetHeight), floatArray[i], 0, 100);
				GUI.Label (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + 35 + (60 * i), rowsTop + (rowHeight * 8) + (spacing * 7) - spacing, 30, labelHeight), floatArray[i].ToString());
			}
		}
		
		//BoolArray
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 9) + (spacing * 8) - spacing, 70, labelHeight), "Bool Array: ");
		for (int i = 0; i < boolArray.Length; i++){
			float rowLabelWidth = 70;
			float widgetWidth = 15;
			if (i <= 4){
				boolArray[i] = GUI.Toggle (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (widgetWidth * i), rowsTop + (rowHeight * 9) + (spacing * 7), widgetWidth, widgetHeight), boolArray[i], string.Empty);
			}
		}
		
		//StringArray
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 10) + (spacing * 9) - spacing, 78, labelHeight), "String Array: ");
		for (int i = 0; i < stringArray.Length; i++){
			float rowLabelWidth = 78;
			float widgetWidth = 65;
			if (i <= 4){
				// Text fields are 65 px wide with no gap beyond spacing, so field i starts at x =
				// 88 + 70i. Input is cut to five characters.
				stringArray[i] = GUI.TextField (new Rect (rowLabelWidth + edgeMargin + (spacing * i) + (widgetWidth * i), rowsTop + (rowHeight * 10) + (spacing * 8) + 1, widgetWidth, widgetHeight + 3), stringArray[i], 5);
			}
		}		
		
		//Int
		float shortLabelWidth = 40;
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 12) + (spacing * 11) - spacing, shortLabelWidth, labelHeight), "Int: ");
		// The slider covers 0 to 500 over 160 px, and the result is rounded to a whole int.
		inty = Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (shortLabelWidth + edgeMargin, rowsTop + (rowHeight * 12) + (spacing * 11), 160, widgetHeight), inty, 0, 500));
		GUI.Label (new Rect (shortLabelWidth + edgeMargin + 164, rowsTop + (rowHeight * 12) + (spacing * 11) - spacing, 160, widgetHeight), inty.ToString());

		//Float
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 13) + (spacing * 12) - spacing, shortLabelWidth, labelHeight), "Float: ");
		// The float slider is also passed through RoundToInt, so floaty only ever holds whole
		// numbers from 0 to 500.
		floaty = Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (shortLabelWidth + edgeMargin, rowsTop + (rowHeight * 13) + (spacing * 12), 160, widgetHeight), floaty, 0, 500));
		GUI.Label (new Rect (shortLabelWidth + edgeMargin + 164, rowsTop + (rowHeight * 13) + (spacing * 12) - spacing, 160, widgetHeight), floaty.ToString());

		//Bool
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 14) + (spacing * 13) - spacing, shortLabelWidth, labelHeight), "Bool: ");
		// The toggle reuses the label's y offset and size, unlike the toggle rows above, which are
		// placed at the widget row height.
		booly = GUI.Toggle (new Rect (shortLabelWidth + edgeMargin, rowsTop + (rowHeight * 14) + (spacing * 13) - spacing, shortLabelWidth, labelHeight), booly, string.Empty);

		//String
		GUI.Label (new Rect (edgeMargin, rowsTop + (rowHeight * 15) + (spacing * 14) - spacing, shortLabelWidth, labelHeight), "String: ");
		// maxLength of 13 for the single string.
		stringy = GUI.TextField (new Rect (shortLabelWidth + edgeMargin, rowsTop + (rowHeight * 15) + (spacing * 14) - spacing, shortLabelWidth + 120, labelHeight), stringy, 13);	

		//Vec2
		GUI.Label (new Rect (edgeMargin, rowsTop + rowHeight * 17f + spacing * 16 - spacing, 56f, labelHeight), "Vector 2: ");
		// Each component has its own 90 px slider from 0 to 100, rounded to a whole number. The
		// sliders are 120 px apart and each value label starts 94 px from its slider, just past
		// its right edge.
		vec2 = new Vector2(Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (56f + edgeMargin + spacing, rowsTop + rowHeight * 17f + spacing * 16, 90, widgetHeight), vec2.x, 0, 100)), Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (56f + edgeMargin + spacing + 120f, rowsTop + rowHeight * 17f + spacing * 16, 90, widgetHeight), vec2.y, 0, 100)));
		GUI.Label (new Rect (56f + edgeMargin + spacing + 94, rowsTop + rowHeight * 17f + spacing * 16 - spacing, 90, widgetHeight), vec2.x.ToString());
		GUI.Label (new Rect (56f + edgeMargin + spacing + 214, rowsTop + rowHeight * 17f + spacing * 16 - spacing, 90, widgetHeight), vec2.y.ToString());		
		
		//Vec3
		GUI.Label (new Rect (edgeMargin, rowsTop + rowHeight * 18f + spacing * 17 - spacing, 56f, labelHeight), "Vector 3: ");
		// Three sliders with the same 120 px step, placed at +0, +120 and +240.
		vec3 = new Vector3(Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (56f + edgeMargin + spacing, rowsTop + rowHeight * 18f + spacing * 17, 90, widgetHeight), vec3.x, 0, 100)), Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (56f + edgeMargin + spacing + 120f, rowsTop + rowHeight * 18f + spacing * 17, 90, widgetHeight), vec3.y, 0, 100)), Mathf.RoundToInt(GUI.HorizontalSlider (new Rect (56f + edgeMargin + spacing + 240f, rowsTop + rowHeight * 18f + spacing * 17, 90, widgetHeight), vec3.z, 0, 100)));
		GUI.Label (new Rect (56f + edgeMargin + spacing + 94, rowsTop + rowHeight * 18f + spacing * 17 - spacing, 90, widgetHeight), vec3.x.ToString());
		GUI.Label (new Rect (56f + edgeMargin + spacing + 214, rowsTop + rowHeight * 18f + spacing * 17 - spacing, 90, widgetHeight), vec3.y.ToString());		
		GUI.Label (new Rect (56f + edgeMargin + spacing + 334, rowsTop + rowHeight * 18f + spacing * 17 - spacing, 90, widgetHeight), vec3.z.ToString());		
		
		//Color
		GUI.Label (new Rect (edgeMargin, rowsTop + rowHeight * 19f + spacing * 18f - spacing, 70, labelHeight), "Cube Color: ");
		// Red, green and blue each range from 0 to 1 on sliders 110 px apart. The colour is
		// rebuilt every event with alpha 1, so alpha never changes.
		transformColor = new Color(GUI.HorizontalSlider (new Rect (70f + edgeMargin + spacing, rowsTop + rowHeight * 19f + spacing * 18, 90, widgetHeight), transformColor.r, 0, 1), GUI.HorizontalSlider (new Rect (70f + edgeMargin + spacing + 110f, rowsTop + rowHeight * 19f + spacing * 18, 90, widgetHeight), transformColor.g, 0, 1), GUI.HorizontalSlider (new Rect (70f + edgeMargin + spacing + 220f, rowsTop + rowHeight * 19f + spacing * 18, 90, widgetHeight), transformColor.b, 0, 1), 1);
		
		//InfoText
		GUI.Label (new Rect (edgeMargin, Screen.height - rowHeight - edgeMargin, 400f, 24), "(move the cube with the arrow keys or wasd)");
		
		// With the keyboard, GetAxisRaw gives −1, 0 or 1, so each call moves the cube 0.02 units
		// per axis in its local x and y. Because this sits in OnGUI, it runs on every GUI event
		// rather than once per frame.
		transformExample.Translate(Input.GetAxisRaw("Horizontal") * .02f, Input.GetAxisRaw("Vertical") * .02f, 0);
		
		// Shown only after the first Load. Rows start at y = 45 and step by 15 px (margin +
		// spacing), with extra gaps before the array, scalar and vector groups.
		if (loaded)
		{		
			const float y = 35;
			const float margin = 10;
			GUI.Label (new Rect (col2, margin + y, 400f, labelHeight), "Int List: " + iLS);
			GUI.Label (new Rect (col2, margin * 2+ y + spacing, 400f, labelHeight), "Float List: " + fLS);
			GUI.Label (new Rect (col2, margin * 3+ y + (spacing * 2), 400f, labelHeight), "Bool List: " + bLS);
			GUI.Label (new Rect (col2, margin * 4+ y + (spacing * 3), 400f, labelHeight), "String List: " + sLS);		
			
			GUI.Label (new Rect (col2, margin * 6+ y + (spacing * 4), 400f, labelHeight), "Int Array: " + iAS);
			GUI.Label (new Rect (col2, margin * 7+ y + (spacing * 5), 400f, labelHeight), "Float Array: " + fAS);
			GUI.Label (new Rect (col2, margin * 8+ y + (spacing * 6), 400f, labelHeight), "Bool Array: " + bAS);
			GUI.Label (new Rect (col2, margin * 9+ y + (spacing * 7), 400f, labelHeight), "String Array: " + sAS);			
			
			// The four scalar rows print the loaded copies, not the live editable values on the
			// left.
			GUI.Label (new Rect (col2, margin * 11 + y + (spacing * 8), 400f, labelHeight), "Int: " + intyLoad.ToString());	
			GUI.Label (new Rect (col2, margin * 12 + y + (spacing * 9), 400f, labelHeight), "Float: " + floatyLoad.ToString());
			GUI.Label (new Rect (col2, margin * 13 + y + (spacing * 10), 400f, labelHeight), "Bool: " + boolyLoad.ToString());
			GUI.Label (new Rect (col2, margin * 14 + y + (spacing * 11), 400f, labelHeight), "String: " + stringyLoad.ToString());	
			
			GUI.Label (new Rect (col2, margin * 16 + y + (spacing * 13), 400f, labelHeight), "Vector 2: " + vec2String);		
			GUI.Label (new Rect (col2, margin * 17 + y + (spacing * 14), 400f, labelHeight), "Vector 3: " + vec3String);		
		}
	}

	/// <summary>
	/// Called without an argument, this writes to "playerData". The buttons always pass
	/// "SavedGame1" to "SavedGame3". Every key written here must match the key Load reads, or that
	/// value will not come back.
	/// </summary>
	void Save(string fileName = "playerData")
	{
		// The transform is saved under the key "Cube", the name Load uses to restore it in place.
		SaveSystem.SetTransform("Cube", transformExample, fileName);
		SaveSystem.SetQuaternion("Quat", quat, fileName);
		SaveSystem.SetColor("Color", transformColor, fileName);
		SaveSystem.SetVector2("Vector2", vec2, fileName);
		SaveSystem.SetVector3("Vector3", vec3, fileName);
		SaveSystem.SetIntList("IntList", intList, fileName);
		SaveSystem.SetFloatList("FloatList", floatList, fileName);
		SaveSystem.SetBoolList("BoolList", boolList, fileName);
		SaveSystem.SetStringList("StringList", stringList, fileName);
		SaveSystem.SetIntArray("IntArray", intArray, fileName);
		SaveSystem.SetFloatArray("FloatArray", floatArray, fileName);
		SaveSystem.SetBoolArray("BoolArray", boolArray, fileName);
		SaveSystem.SetStringArray("StringArray", stringArray, fileName);
		SaveSystem.SetInt("Int", inty, fileName);
		SaveSystem.SetFloat("Float", floaty, fileName);
		SaveSystem.SetBool("Bool", booly, fileName);
		SaveSystem.SetString("String", stringy, fileName);
		
		// Unity's print logs to the console once all seventeen values have been passed to
		// SaveSystem.
		print("Saved.");
	}

	/// <summary>
	/// Reads the slot named by the argument and fills the display fields. The editable fields on
	/// the left are left as they were, except that the cube's transform and material colour change.
	/// </summary>
	void Load(string fileName = "playerData")
	{
		// Set first, so the right-hand column is drawn from the next GUI event onward.
		loaded = true;
		// The transform is passed in rather than returned, so its state is restored in place.
		SaveSystem.GetTransform("Cube", transformExample, fileName);
		// The loaded colour goes to the cube's material, so the colour sliders keep showing their
		// own values.
		transformExample.renderer.material.color = SaveSystem.GetColor("Color", fileName);
		vec2Load = SaveSystem.GetVector2("Vector2", fileName);
		// Formatted as "x, y", for example (40, 7) gives "40, 7".
		vec2String = vec2Load.x.ToString() + ", " + vec2Load.y.ToString();
		vec3Load = SaveSystem.GetVector3("Vector3", fileName);
		vec3String = vec3Load.x.ToString() + ", " + vec3Load.y.ToString() + ", " + vec3Load.z.ToString();
		
		List<int> iL = SaveSystem.GetIntList("IntList", fileName);
		string iLConvert = string.Empty;
		// Each element is followed by ", ", so [10, 20] gives "10, 20, " with a trailing
		// separator, and an empty list gives an empty string.
		for (int i = 0; i < iL.Count; i++){
			iLConvert += iL[i] + ", ";
		}
		iLS = iLConvert;

		List<float> fL = SaveSystem.GetFloatList("FloatList", fileName);
		string fLConvert = string.Empty;
		for (int i = 0; i < fL.Count; i++){
			fLConvert += fL[i] + ", ";
		}
		fLS = fLConvert;
				
		List<bool> bL = SaveSystem.GetBoolList("BoolList", fileName);
		string bLConvert = string.Empty;
		for (int i = 0; i < bL.Count; i++){
			bLConvert += bL[i] + ", ";
		}
		bLS = bLConvert;
				
		List<string> sL = SaveSystem.GetStringList("StringList", fileName);
		string sLConvert = string.Empty;
		for (int i = 0; i < sL.Count; i++){
			sLConvert += sL[i] + ", ";
		}
		sLS = sLConvert;
				
		// Arrays are joined the same way as lists, with the loop bounded by the returned array's
		// Length.
		int[] iA = SaveSystem.GetIntArray("IntArray", fileName);
		string iAConvert = string.Empty;
		for (int i = 0; i < iA.Length; i++){
			iAConvert += iA[i] + ", ";
		}
		iAS = iAConvert;
				
		float[] fA = SaveSystem.GetFloatArray("FloatArray", fileName);
		string fAConvert = string.Empty;
		for (int i = 0; i < fA.Length; i++){
			fAConvert += fA[i] + ", ";
		}
		fAS = fAConvert;
				
		bool[] bA = SaveSystem.GetBoolArray("BoolArray", fileName);
		string bAConvert = string.Empty;
		for (int i = 0; i < bA.Length; i++){
			bAConvert += bA[i] + ", ";
		}
		bAS = bAConvert;
				
		// Returned strings are joined as they are, so a stored empty string shows up as ", " with
		// nothing before it.
		string[] sA = SaveSystem.GetStringArray("StringArray", fileName);
		string sAConvert = string.Empty;
		for (int i = 0; i < sA.Length; i++){
			sAConvert += sA[i] + ", ";
		}
		sAS = sAConvert;
		
		// The scalars are read straight into the loaded copies that the right-hand column's scalar
		// rows print.
		intyLoad = SaveSystem.GetInt("Int", fileName);
		floatyLoad = SaveSystem.GetFloat("Float", fileName);
		boolyLoad = SaveSystem.GetBool("Bool", fileName);
		stringyLoad = SaveSystem.GetString("String", fileName);

		// Logs only after every read above has finished.
		print("Loaded.");
	}
}
