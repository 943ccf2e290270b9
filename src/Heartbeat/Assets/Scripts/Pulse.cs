/*
 * Runs a pulse puzzle on three rows of cubes. The player's row takes a new sample at its left end
 * while Space is held. The heart's row takes one at its right end, either as a steady beat or as a
 * Morse-coded message. The third row is the sum of the two. Each frame, Pulse advances both
 * inputs, sums them, resizes the cubes, lets three doors read the sum at fixed columns, and draws
 * the sum into the WaveOverlay texture and the WaveLine renderer.
 */
using UnityEngine;

[System.Serializable]
public class Signal
{
	public float[] values;
	public GameObject[] cubes;
	
	public Signal(int height, int width, float scale)
	{
		values = new float[width];
		cubes = new GameObject[width];
		for (int i = 0; i < width; i++)
		{
			values[i] = 0;
			var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			var size = 1 / scale;
			cube.transform.localScale = new Vector3(size, cube.transform.localScale.y, cube.transform.localScale.z);
			// The row index spaces rows 4 units apart: row 0 at y -8, row 1 at -4, row 2 at 0.
			var y = -8 + height * 4;
			cube.transform.position = new Vector3(cube.transform.position.x, y, cube.transform.position.z);
			// The subtraction is integer maths and is then divided by scale. With width 128 and
			// scale 4, column 0 sits at x -16 and each cube is 0.25 wide.
			var x = (i - width / 2) / scale;
			cube.transform.position = new Vector3(x, cube.transform.position.y, cube.transform.position.z);
			cubes[i] = cube;
		}
	}
	
	public void apply(int i, float val, float factor)
	{
		// Blends the slot towards val. Repeated calls with val 1 and factor 0.5 give 0.5, 0.75,
		// 0.875.
		values[i] = values[i] * (1 - factor) + val * factor;
	}
	
	public void pulse_left(int val)
	{
		// The shift leaves the last slot holding its old value, so the new sample is blended into
		// that value rather than replacing it.
		for (int i = 0; i < values.Length - 1; i++)
			values[i] = values[i + 1];
		apply(values.Length - 1, val, 0.5f);
		var audioSource = GameObject.Find("LeftAudioSource").audio;
		if (!audioSource.isPlaying && val > 0)
			audioSource.Play();
	}
	
	public void pulse_right(int val)
	{
		// Mirrors pulse_left: values move right, and slot 0 blends with the heavier factor 0.75
		// (holding 1 gives 0.75, then 0.9375).
		for (int i = values.Length - 1; i > 0; i--)
			values[i] = values[i - 1];
		apply(0, val, 0.75f);
		var audioSource = GameObject.Find("RightAudioSource").audio;
		if (!audioSource.isPlaying && val > 0)
			audioSource.Play();
	}
	
	public void sum(Signal a, Signal b)
	{
		for (int i = 0; i < values.Length; i++)
			values[i] = a.values[i] + b.values[i];
	}
	
	public void update()
	{
		for (int i = 0; i < values.Length; i++)
		{
			// Height is 1 plus the value, so a zero sample still shows as a unit-high cube.
			var y = 1 + values[i];
			var cube = cubes[i];
			cube.transform.localScale = new Vector3(cube.transform.localScale.x, y, cube.transform.localScale.z);
		}
	}
}

[System.Serializable]
public class Heart
{
	public Boo.Lang.Hash morsecode = new Boo.Lang.Hash {
		{"!", "-.-.--"}, {"'", ".----."}, {",", "--..--"}, {"-", "-....-"}, {".", ".-.-.-"},
		{"0", "-----"}, {"1", ".----"}, {"2", "..---"}, {"3", "...--"}, {"4", "....-"}, {"5", "....."}, {"6", "-...."}, {"7", "--..."}, {"8", "---.."}, {"9", "----."}, {":", "---..."}, {";", "-.-.-."}, {"?", "..--.."},
		{"A", ".-"}, {"B", "-..."}, {"C", "-.-."}, {"D", "-.."}, {"E", "."}, {"F", "..-."}, {"G", "--."}, {"H", "...."}, {"I", ".."}, {"J", ".---"}, {"K", "-.-"}, {"L", ".-.."}, {"M", "--"}, {"N", "-."}, {"O", "---"}, {"P", ".--."}, {"Q", "--.-"}, {"R", ".-."}, {"S", "..."}, {"T", "-"}, {"U", "..-"}, {"V", "...-"}, {"W", ".--"}, {"X", "-..-"}, {"Y", "-.--"}, {"Z", "--.."},
		{" ", "       "}, {string.Empty, "   "}
	};
	public string morse;
	public int index;
	public int countdown;
	public float val;
	public bool normal;
	
	public Heart()
	{
		morse = string.Empty;
		normal = true;
	}
	
	public void send_message(string word)
	{
		normal = false;
		morse = string.Empty;
		foreach (char c in word)
			morse += morsecode[c.ToString().ToUpper()].ToString() + morsecode[string.Empty].ToString();
		Debug.Log(morse);
	}
	
	const int UNIT = 5;	// frames of one morse unit
	
	// This frame's pulse: the steady beat, or the morse message element by element
	public int beat(float time)
	{
		if (normal)
			return time % 1 < 0.07f ? 1 : 0;
		if (countdown == 0)
		{
			// Once the message is used up, the heart returns to the steady beat within the same
			// call.
			if (index == morse.Length)
			{
				normal = true;
				index = 0;
				return beat(time);
			}
			var c = morse[index++];
			val = c == ' ' ? 0 : 1;
			// A dash runs 20 frames, a dot 10, and a space 5. The last UNIT frames of each element
			// are forced to 0, so a dash is 15 frames on then 5 off, and a dot 5 on then 5 off.
			countdown = (c == '-' ? 4 : c == '.' ? 2 : 1) * UNIT;
		}
		if (countdown-- == UNIT)
			val = 0;
		return (int)val;
	}
}

[System.Serializable]
public class Door
{
	public float activation;
	public int position;
	public float opened;
	public GameObject cube;
	
	public Door(int pos, float act, float width, float scale)
	{
		activation = act;
		position = pos;
		opened = 0;
		
		cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var y = 4;
		cube.transform.position = new Vector3(cube.transform.position.x, y, cube.transform.position.z);
		// With width 128 and scale 4, a door at column 42 sits at x -5.5, the same x as that
		// column's cubes.
		var x = (position - width / 2) / scale;
		cube.transform.position = new Vector3(x, cube.transform.position.y, cube.transform.position.z);
	}
	
	public void sense(Signal signal)
	{
		// The door opens by however much the sum exceeds 0.95 and otherwise closes by 0.2 per
		// frame, clamped to 0..activation. Its height falls from 2 when closed to 0 when fully
		// open; for example, activation 4 with opened 1 gives 1.5.
		var min = 0.95f;
		if (signal.values[position] > min)
			opened += signal.values[position] - min;
		else
			opened -= 0.2f;
		opened = Mathf.Clamp(opened, 0, activation);
		var scale = 2 * (1 - opened / activation);
		cube.transform.localScale = new Vector3(cube.transform.localScale.x, scale, cube.transform.localScale.z);
	}
}

[System.Serializable]
public class Pulse : MonoBehaviour {
	public string phrase = "Sometimes the heart sees what is invisible to the eye";
    static int SIGNAL_COUNT = 3;
    static int SIGNAL_HEART = 1;
    static int SIGNAL_PLAYER = 0;
    static int SIGNAL_TOTAL = 2;
	static float SIGNAL_SCALE = 4;
	/// <summary>
	/// Gives 128 columns, so SIGNAL_HEIGHT is 128 * 9 / 16 = 72 texture rows.
	/// </summary>
	static int SIGNAL_WIDTH = (int)(32 * SIGNAL_SCALE);
	
    Heart heart;
    Signal[] signal;
    Door[] door;
    int DOOR_COUNT = 3;
    Texture2D tex;
    int SIGNAL_HEIGHT = SIGNAL_WIDTH * 9 / 16;

    void Start()
    {
        var texObj = GameObject.Find("WaveOverlay");
        tex = new Texture2D(SIGNAL_WIDTH, SIGNAL_HEIGHT, TextureFormat.ARGB32, false);
        texObj.renderer.material.SetTexture("_MainTex", tex);

        door = new Door[DOOR_COUNT];
        // A larger activation needs more total excess above 0.95 to open fully: 8 at column 42, 4
        // at the centre column 64, and 16 at column 32.
        door[0] = new Door(SIGNAL_WIDTH / 3, 8, SIGNAL_WIDTH, SIGNAL_SCALE);
        door[1] = new Door(SIGNAL_WIDTH / 2, 4, SIGNAL_WIDTH, SIGNAL_SCALE);
        door[2] = new Door(SIGNAL_WIDTH / 4, 16, SIGNAL_WIDTH, SIGNAL_SCALE);

        heart = new Heart();
        signal = new Signal[SIGNAL_COUNT];
        for (int i = 0; i < SIGNAL_COUNT; i++)
            signal[i] = new Signal(i, SIGNAL_WIDTH, SIGNAL_SCALE);
    }

    void Update()
    {
        signal[SIGNAL_PLAYER].pulse_right(Input.GetKey(KeyCode.Space) ? 1 : 0);
        signal[SIGNAL_HEART].pulse_left(heart.beat(Time.time));
        // The sum must come after both input updates, because the cubes, doors, texture and line
        // all read it this frame.
        signal[SIGNAL_TOTAL].sum(signal[SIGNAL_PLAYER], signal[SIGNAL_HEART]);

        if (Input.GetKeyDown(KeyCode.Return))
            heart.send_message("hello");
        
        for (int i = 0; i < SIGNAL_COUNT; i++)
            signal[i].update();
        
        for (int i = 0; i < DOOR_COUNT; i++)
            door[i].sense(signal[SIGNAL_TOTAL]);
        
        for (int y = 0; y < SIGNAL_HEIGHT; y++)
            for (int x = 0; x < SIGNAL_WIDTH; x++)
            {
                // Halving the sum of two inputs, each at most 1, keeps the value within 0..1.
                // Every row of a column gets the same value.
                var val = signal[SIGNAL_TOTAL].values[x] / (SIGNAL_COUNT - 1);
                tex.SetPixel(x, y, new Color(val, val, val, val * 0.5f));
            }
        tex.Apply();
        
        var lineRenderer = GameObject.Find("WaveLine").renderer as LineRenderer;
        lineRenderer.SetVertexCount(SIGNAL_WIDTH);
        for (int i = 0; i < SIGNAL_WIDTH; i++)
            lineRenderer.SetPosition(i, new Vector3(i - SIGNAL_WIDTH / 2, SIGNAL_HEIGHT * signal[SIGNAL_TOTAL].values[i] / (SIGNAL_COUNT - 1), 0));
    }
    
}
