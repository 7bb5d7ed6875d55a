/*
 * Builds the printed screen from one pass over EngineLoop.Visible<Component>(). Sprites and
 * non-shadow 3D texts go into board cells by rounded world position, cameras into summary lines,
 * and UI texts and images into indented lines grouped by hierarchy. Board then prints the grid, a
 * legend and one detail line per distinct cell content, using marks from Scenes.Marks and the size
 * from Scenes.GridSize. Each render clears EngineLoop.soundsPlayed after listing it, so a sound
 * appears on one screen only.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen as text, read only from what the renderer stand-in reports as visible: sprites and
/// 3D texts on the board (placed by rounding their world position to a cell), the camera, the UI
/// texts and images in hierarchy order, and the sounds played since the last screen.
/// </summary>
public static class TextScreen
{
    /// <summary>What is drawn in one board cell.</summary>
    class Cell
    {
        public string body;             // two-char mark: empty cell, ship or asteroid
        public char overlay;            // first prediction drawn here
        public bool selected;           // the selected-ship marker
        /// <summary>
        /// Names with a two-character mark are inserted at the front; all others are appended.
        /// </summary>
        public readonly List<string> sprites = new List<string>();
        public readonly List<string> numbers = new List<string>();
    }

    public static string Render()
    {
        int n = Scenes.GridSize;
        var cells = new Cell[n, n];
        var ui = new StringBuilder();
        var cameras = new List<string>();
        // lineRoot is the UI element that opened the current output line; later elements under it
        // join that line.
        Transform lineRoot = null;
        Transform lastParent = null;
        bool lastWasImage = false;

        foreach (Component c in EngineLoop.Visible<Component>())
        {
            if (c is SpriteRenderer sr && sr.sprite != null)
            {
                Cell cell = At(cells, c.transform.position);
                if (cell == null) continue;
                string name = sr.sprite.name;
                Scenes.Marks.TryGetValue(name, out string mark);
                _2dxFX_ColorChange tint = sr.GetComponent<_2dxFX_ColorChange>();
                // The hue suffix is added after the Marks lookup, so a tinted sprite still gets
                // its mark.
                if (tint != null && tint.enabled) name += " (hue " + tint._HueShift + ")";
                if (name == "grid cell")
                {
                    // A grid cell never replaces a body already set, whatever order the sprites
                    // arrive in.
                    cell.body = cell.body ?? mark;
                }
                else if (mark != null && mark.Length == 2)
                {
                    // A ship or asteroid replaces an empty or " ." body, but not an earlier ship
                    // mark. If "1F" and then "2S" arrive in one cell, the body stays "1F" and both
                    // names are listed.
                    if (cell.body == null || cell.body == " .") cell.body = mark;
                    cell.sprites.Insert(0, name);
                }
                else
                {
                    if (mark == "*") cell.selected = true;
                    else if (mark != null && cell.overlay == '\0') cell.overlay = mark[0];
                    cell.sprites.Add(name);
                }
            }
            else if (c is TextMesh tm && tm.gameObject.name != "shadow" && !string.IsNullOrEmpty(tm.text))
            {
                // At returns null off the board, so the ?. drops those texts.
                At(cells, c.transform.position)?.numbers.Add(tm.gameObject.name + " " + tm.text);
            }
            else if (c is Camera cam)
            {
                Vector3 p = c.transform.position;
                cameras.Add(string.Format(CultureInfo.InvariantCulture, "camera at {0:0.0},{1:0.0} size {2:0.0}", p.x, p.y, cam.orthographicSize));
            }
            else if (c is Text || c is Image)
            {
                string token = UiToken(c);
                if (token == null) continue;
                Transform t = c.transform;
                if (lineRoot == null || !IsUnder(t, lineRoot))
                {
                    ui.Append(ui.Length == 0 ? "  " : "\n  ");
                    lineRoot = t;
                }
                else if (!(c is Image && lastWasImage && t.parent == lastParent))
                {
                    ui.Append(' '); // images side by side under one parent (one order's icons) stay joined
                }
                ui.Append(token);
                lastParent = t.parent;
                lastWasImage = c is Image;
            }
        }

        var sb = new StringBuilder();
        sb.Append("== scene ").Append(EngineLoop.sceneIndex).Append(", frame ").Append(EngineLoop.frameCount).AppendLine(" ==");
        Board(sb, cells);
        foreach (string line in cameras) sb.AppendLine(line);
        if (ui.Length > 0) sb.AppendLine("ui:").Append(ui).AppendLine();
        if (EngineLoop.soundsPlayed.Count > 0)
        {
            var names = new List<string>();
            // Names are printed without "(Clone)".
            foreach (string s in EngineLoop.soundsPlayed) names.Add(s.Replace("(Clone)", ""));
            sb.Append("sounds: ").AppendLine(string.Join(", ", names));
            EngineLoop.soundsPlayed.Clear();
        }
        return sb.ToString();
    }

    static void Board(StringBuilder sb, Cell[,] cells)
    {
        int n = cells.GetLength(0);
        var grid = new StringBuilder();
        var details = new Dictionary<string, List<string>>(); // what a cell shows -> the cells that show it
        var order = new List<string>();
        grid.Append("   ");
        for (int x = 0; x < n; x++) grid.Append(x.ToString().PadRight(3));
        grid.AppendLine();
        bool any = false;
        // Rows run from y = n-1 down to 0, so a larger y is printed higher.
        for (int y = n - 1; y >= 0; y--)
        {
            grid.Append(y.ToString().PadLeft(2)).Append(' ');
            for (int x = 0; x < n; x++)
            {
                Cell cell = cells[x, y];
                if (cell == null) { grid.Append("   "); continue; }
                any = true;
                // Each cell takes three characters: the two-character body (or two spaces), then
                // the overlay, else "*" for a selected ship, else a space. Untouched cells print
                // three spaces.
                grid.Append(cell.body ?? "  ").Append(cell.overlay != '\0' ? cell.overlay : cell.selected ? '*' : ' ');
                if (cell.sprites.Count + cell.numbers.Count == 0) continue;
                var items = new List<string>(cell.sprites);
                items.AddRange(cell.numbers);
                string text = Collapse(items);
                // Cells with identical detail text share one line listing their coordinates, in
                // the order first met.
                if (!details.ContainsKey(text)) { details[text] = new List<string>(); order.Add(text); }
                details[text].Add(x + "," + y);
            }
            grid.AppendLine();
        }
        // If no cell was touched, the grid and the legend are both left out.
        if (!any) return;
        sb.Append(grid);
        sb.AppendLine("   faction digit + M mothership, F frigate, G gunship, L lancer, S scout, T tender; A asteroid;");
        sb.AppendLine("   predictions > move, x attack, + shield, d draw; * selected ship");
        foreach (string text in order) sb.Append("  ").Append(string.Join(" ", details[text])).Append(": ").AppendLine(text);
    }

    /// <summary>Repeats are counted: "bandwidth x3".</summary>
    static string Collapse(List<string> items)
    {
        var parts = new List<string>();
        for (int i = 0; i < items.Count; i++)
        {
            int count = 1;
            // Only adjacent repeats merge: a, a, b gives "a x2, b", while a, b, a stays as three
            // parts.
            while (i + 1 < items.Count && items[i + 1] == items[i]) { count++; i++; }
            parts.Add(count > 1 ? items[i] + " x" + count : items[i]);
        }
        return string.Join(", ", parts);
    }

    static string UiToken(Component c)
    {
        CanvasGroup group = c.GetComponentInParent<CanvasGroup>();
        // Anything under a CanvasGroup at alpha 0.01 or below is hidden, as are empty texts and
        // images at that alpha.
        if (group != null && group.alpha <= 0.01f) return null;
        if (c is Text text)
            return string.IsNullOrEmpty(text.text) ? null : c.gameObject.name + ": " + text.text;
        Image image = (Image)c;
        if (image.color.a <= 0.01f) return null;
        string token = image.sprite != null ? image.sprite.name : c.gameObject.name;
        // Partial alpha is shown as a percentage; an alpha of 0.5, for example, gives "50%".
        if (image.color.a < 0.99f) token += " " + Mathf.RoundToInt(image.color.a * 100) + "%";
        float turn = Mathf.Repeat(c.transform.eulerAngles.z, 360);
        // Mathf.Repeat brings the angle into 0 to 360. Within half a degree of 0 no rotation is
        // printed; otherwise an angle of 90 prints "90deg".
        if (turn > 0.5f && turn < 359.5f) token += " " + Mathf.RoundToInt(turn) + "deg";
        return "[" + token + "]";
    }

    /// <summary>The cell a world position falls in (gridDimension is 1), made on first use; null off the board.</summary>
    static Cell At(Cell[,] cells, Vector3 p)
    {
        // Rounding maps -0.4 to cell 0 and -0.6 to -1, which is off the board.
        int x = Mathf.RoundToInt(p.x), y = Mathf.RoundToInt(p.y);
        if (x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1)) return null;
        // Cells are created on first use, so a null cell means nothing visible landed there.
        return cells[x, y] ?? (cells[x, y] = new Cell());
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // The element itself counts as being under its root.
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }
}
