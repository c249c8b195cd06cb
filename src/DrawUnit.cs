using System.Drawing;

/// <summary>
/// Текст заданного формата, цвет заднего фона и цвет шрифта
/// </summary>
public class DrawUnit
{
    public Color BackColor = Color.White;
    public Color ForeColor = Color.Black;
    public string Text = "";
    /// <summary>
    /// Null until set; no default font is chosen here.
    /// </summary>
    public System.Drawing.Font Font = null;

}
