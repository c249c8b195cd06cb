using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Example window: a signature pad that can be cleared or saved as a PDF page, and the days of the
/// week as KeyItems with today's selected.
/// </summary>
public class ExampleForm : Form
{
    private PictureBox pic_ = new PictureBox();
    private SignPad pad_ = null;
    private ComboBox days_ = new ComboBox();

    public ExampleForm()
    {
        Text = "Helpers example";
        ClientSize = new Size(420, 230);

        pic_.SetBounds(10, 10, 400, 150);
        pic_.BorderStyle = BorderStyle.FixedSingle;
        Controls.Add(pic_);
        pad_ = new SignPad(pic_);

        Button clear = new Button();
        clear.Text = "Clear";
        clear.SetBounds(10, 170, 90, 25);
        clear.Click += (s, e) => pad_.Clear();
        Controls.Add(clear);

        Button save = new Button();
        save.Text = "Save PDF";
        save.SetBounds(110, 170, 90, 25);
        save.Click += (s, e) => PdfService.SaveWithDialog(new List<Image> { SignPad.Load(pad_.Save()) }, "Signature",
            // Mono starts no opener for a document, so the saved file is opened on Windows only.
            openFile: Environment.OSVersion.Platform == PlatformID.Win32NT);
        Controls.Add(save);

        days_.DropDownStyle = ComboBoxStyle.DropDownList;
        days_.DisplayMember = "Name";
        days_.SetBounds(10, 200, 190, 25);
        days_.Items.AddRange(KeyItem.FromEnum(typeof(DayOfWeek)).ToArray());
        days_.SelectedIndex = KeyItem.IndexOf((int)DateTime.Today.DayOfWeek, days_);
        Controls.Add(days_);
    }

    [STAThread]
    static void Main()
    {
        Application.Run(new ExampleForm());
    }
}
