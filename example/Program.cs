using System;
using System.Drawing;
using System.Windows.Forms;
using Zallatix.Windows.Forms;

namespace Zallatix.Windows.Forms.Example
{
	/// <summary>
	/// A caller's form: it creates, places and wires the library's controls, and nothing else.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "Zallatix.Windows.Forms example";
			form.ClientSize = new Size(340, 180);

			Zallatix.Windows.Forms.Label label = new Zallatix.Windows.Forms.Label();
			label.Text = "Label";
			label.TextAlignment = ContentAlignment.TopCenter;
			label.BackColor = Color.LightYellow;
			label.SetBounds(10, 10, 200, 20);

			ImageList images = new ImageList();
			images.Images.Add(Square(Color.Green));
			DecoratedLabel decoratedLabel = new DecoratedLabel();
			decoratedLabel.Text = "DecoratedLabel";
			decoratedLabel.ImageList = images;
			decoratedLabel.ImageListIndex = 0;
			decoratedLabel.SetBounds(10, 40, 200, 20);

			DropdownLabel dropdownLabel = new DropdownLabel();
			dropdownLabel.Text = "Choose a fruit";
			dropdownLabel.SetBounds(10, 70, 150, 20);

			DecoratedDropdown decoratedDropdown = new DecoratedDropdown();
			decoratedDropdown.DecoratingImage = Square(Color.Blue);
			decoratedDropdown.SetBounds(170, 70, 160, 20);

			form.Controls.AddRange(new Control[] { label, decoratedLabel, dropdownLabel, decoratedDropdown });

			// The pop-ups read the form in their constructors, so they come after the labels are on it.
			BaseDropdownControlList list = new BaseDropdownControlList(dropdownLabel);
			ListBox listBox = (ListBox)list.Control;
			listBox.Items.AddRange(new object[] { "Apple", "Pear", "Plum" });
			listBox.SetBounds(10, 90, 150, 60);
			dropdownLabel.DropdownControl = list;

			TreeView treeView = new TreeView();
			TreeNode europe = treeView.Nodes.Add("Europe");
			europe.Nodes.Add("Paris");
			treeView.Nodes.Add("Asia");
			treeView.SetBounds(170, 90, 160, 80);
			// A tree with no node selected selects its first one as it gets focus, so it starts
			// on a node, selected once its handle exists, and the label shows that node.
			treeView.CreateControl();
			treeView.SelectedNode = europe;
			decoratedDropdown.Text = europe.Text;
			decoratedDropdown.Tag = europe;
			decoratedDropdown.DropdownControl = new BaseDropdownControlTree(decoratedDropdown, treeView);

			dropdownLabel.ContentChanged += new DropdownContentChangeHandler(Report);
			decoratedDropdown.ContentChanged += new DropdownContentChangeHandler(Report);

			Application.Run(form);
		}

		static void Report(object sender, DropdownContentChangeArgs args)
		{
			Console.WriteLine("{0}: text {1}, tag {2}", sender.GetType().Name, args.Text, args.Tag);
		}

		/// <summary>
		/// A coloured square on a white border; the border is the key colour the labels drop.
		/// </summary>
		static Image Square(Color color)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				using (Brush brush = new SolidBrush(color)) graphics.FillRectangle(brush, 3, 3, 10, 10);
			}
			return bitmap;
		}
	}
}
