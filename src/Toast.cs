/*
 * Shows a message near the bottom of the screen for some seconds, fading it in and then out, drawn
 * in `OnGUI`. The message, timers and depth are static, and `ShowText` on the `Instance` set in
 * `Awake` replaces the current message and restarts the timers. A stretched half-dark texture sits
 * behind the label.
 */
using UnityEngine;

public class Toast : MonoBehaviour {
	public static Toast Instance;

	public const int LENGTH_LONG = 5;
	public const int LENGTH_SHORT = 3;

	public Font toastFont;
	private Texture2D m_textureBG;
	private static GUIContent guiContent;
	/// <summary>
	/// Seconds left to show; nothing is drawn at 0 or below.
	/// </summary>
	private static float m_time;
    /// <summary>
    /// 0 means not chosen yet; the first draw picks one below the current `GUI.depth`, so the toast
    /// is drawn on top.
    /// </summary>
    private static int m_depth;
    private static float TransitionIn { get; set; }
    protected GUIStyle m_textStyle;
    protected GUIStyle StyledText {
        get {
            if(m_textStyle == null) {
                m_textStyle = new GUIStyle();
                m_textStyle.font = toastFont;
                m_textStyle.alignment = TextAnchor.MiddleCenter;
                m_textStyle.fontSize = 55;
                m_textStyle.fixedHeight = 75;
                m_textStyle.richText = true;
                m_textStyle.fontStyle = FontStyle.Normal;
                m_textStyle.normal.textColor = new Color(0.8f,0.8f,0.8f);
            }

            return m_textStyle;
        }
    }

	void Awake() {
		Instance = this;

		// One 75% black pixel, stretched by `DrawTexture` into the backing box.
		m_textureBG = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        m_textureBG.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.75f));
		m_textureBG.Apply();
	}



	void OnGUI() {
		if(m_time <= 0) {
			return;
		}

		if(m_depth == 0) {
            m_depth = GUI.depth - 1;
		}

		GUI.depth = m_depth;

		// The fade-in lasts about one second. After that, alpha follows m_time, so only the final
		// second visibly fades. Time is counted in the repaint pass alone, once a frame.
		if(TransitionIn <= 1) {
            GUI.color = Color.Lerp(Color.clear, GUI.color, TransitionIn);
			TransitionIn += Event.current.type == EventType.Repaint ? Time.deltaTime : 0;
		}
		else {
			m_time -= Event.current.type == EventType.Repaint ? Time.deltaTime : 0;

            // Lerp clamps its factor, so alpha stays full until `m_time` drops below 1; at 0.5 it
            // is half.
            GUI.color = Color.Lerp(Color.clear, GUI.color, m_time);
		}

		Rect size = GUILayoutUtility.GetRect(guiContent, StyledText);
        // Full width, placed at 90% of the free vertical space.
        Rect rect = new Rect(0, (Screen.height - size.height) * 0.9f, Screen.width, size.height);

        GUI.DrawTexture(new Rect(rect.xMin - 5, rect.yMin - 5, rect.width + 20, rect.height + 10), m_textureBG);

        GUI.Label(rect, guiContent, StyledText);
	}

	public void ShowText(string text) {
		ShowText(text, LENGTH_SHORT);
	}

	public void ShowText(string text, int time) {
		guiContent = new GUIContent(text);
		m_time = time;
        // Zeroing both restarts the fade-in and makes the next draw choose the depth again.
        TransitionIn = m_depth = 0;
	}
}
