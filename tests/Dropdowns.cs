using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Zallatix.Windows.Forms.Tests
{
	public class Dropdowns
	{
		/// <summary>Shows where the label lays out its arrow, which the blank Dropdown.bmp leaves unseen.</summary>
		class ArrowLabel : DropdownLabel
		{
			public RectangleF Arrow { get { return DropdownImageSection; } }
		}

		List<DropdownContentChangeArgs> _changes = new List<DropdownContentChangeArgs>();

		BaseDropdownControlList List(DropdownLabel label)
		{
			BaseDropdownControlList list = new BaseDropdownControlList(label);
			((ListBox)list.Control).Items.AddRange(new object[] { "Apple", "Pear", "Plum" });
			label.DropdownControl = list;
			label.ContentChanged += (sender, args) => _changes.Add(args);
			return list;
		}

		[Fact]
		public void DropdownLabel_LaysOutTheArrowAtTheBottomRightAndDrawsTheTextWhole()
		{
			ArrowLabel label = new ArrowLabel();
			Label plain = new Label();
			label.SetBounds(0, 0, 150, 20);
			plain.SetBounds(0, 30, 150, 20);
			label.Text = plain.Text = "Choose a fruit";
			using (Caller.Show(label, plain))
			{
				Assert.Equal(Caller.Text(plain), Caller.Text(label));
				Assert.Equal(new RectangleF(138, 8, 12, 20), label.Arrow);
			}
		}

		[Fact]
		public void DropdownLabel_KeepsTextClearOfTheArrowAndMovesAnUnanchoredArrow()
		{
			ArrowLabel right = new ArrowLabel(), follow = new ArrowLabel(), overflow = new ArrowLabel();
			right.SetBounds(0, 0, 150, 20);
			follow.SetBounds(0, 30, 150, 20);
			overflow.SetBounds(0, 60, 150, 20);
			right.Text = follow.Text = "Pear";
			overflow.Text = "A text far too long to fit in the label";
			right.TextAlignment = ContentAlignment.TopRight;
			follow.DropdownButtonAnchored = false;
			using (Caller.Show(right, follow, overflow))
			{
				Assert.InRange(Caller.Text(right).Right, 120, 138);
				Assert.InRange(follow.Arrow.X, Caller.Text(follow).Right, Caller.Text(follow).Right + 8);
				Assert.True(Caller.Text(overflow).Right <= 138);
			}
		}

		[Fact]
		public void DropdownLabel_ListOpensOnClickAndAChoiceFillsTheLabel()
		{
			DropdownLabel label = new DropdownLabel();
			label.SetBounds(0, 0, 150, 20);
			label.Text = "Choose a fruit";
			using (Form form = Caller.Show(label))
			{
				BaseDropdownControlList list = List(label);
				ListBox listBox = (ListBox)list.Control;
				int clicks = 0;
				object chosen = null;
				label.Click += (sender, args) => clicks++;
				list.ItemSelected += (sender, args) => chosen = args.SelectedItemObject;

				Caller.Click(label);
				Assert.True(list.Visible);
				Assert.True(form.Controls.Contains(listBox));
				listBox.SelectedIndex = 1;

				Assert.Equal("Pear", chosen);
				Assert.Equal("Pear", label.Tag);
				Assert.Equal("Pear", label.Text);
				DropdownContentChangeArgs change = Assert.Single(_changes);
				Assert.Equal("Pear", change.Text);
				Assert.Equal("Pear", change.Tag);
				Assert.False(list.Visible);
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void DropdownLabel_ListClosesOnASecondClickAndOnLostFocus()
		{
			DropdownLabel label = new DropdownLabel();
			Button other = new Button();
			other.Top = 100;
			using (Caller.Show(label, other))
			{
				BaseDropdownControlList list = List(label);
				Caller.Click(label);
				// A press on the label moves focus to it before its click.
				label.Focus();
				Caller.Click(label);
				Assert.False(list.Visible);

				Caller.Click(label);
				Assert.True(list.Control.Focused);
				other.Focus();
				Application.DoEvents();
				Assert.False(list.Visible);
			}
		}

		[Fact]
		public void DropdownLabel_TagInCodeSelectsTheItemAndFireContentChangedReports()
		{
			DropdownLabel label = new DropdownLabel();
			using (Caller.Show(label))
			{
				BaseDropdownControlList list = List(label);
				label.Tag = "Plum";
				Assert.Equal("Plum", ((ListBox)list.Control).SelectedItem);
				Assert.Equal("Plum", label.Text);

				label.Text = "Other";
				label.FireContentChanged();
				DropdownContentChangeArgs change = _changes[_changes.Count - 1];
				Assert.Equal("Other", change.Text);
				Assert.Equal("Plum", change.Tag);
			}
		}

		[Fact]
		public void DropdownLabel_TreeOpensOnTopAndAChosenNodeFillsTheLabel()
		{
			DecoratedDropdown label = new DecoratedDropdown();
			Button other = new Button();
			other.Top = 100;
			using (Form form = Caller.Show(label, other))
			{
				BaseDropdownControlTree tree = new BaseDropdownControlTree(label);
				TreeView treeView = (TreeView)tree.Control;
				treeView.Nodes.Add("Europe");
				TreeNode asia = treeView.Nodes.Add("Asia");
				// A tree selects its first node when it gets focus with none selected, and applies
				// a selection made before its handle exists only when it gets one: either would
				// choose a node as the tree opens. So the caller selects one on a created tree.
				treeView.CreateControl();
				treeView.SelectedNode = treeView.Nodes[0];
				label.DropdownControl = tree;
				label.ContentChanged += (sender, args) => _changes.Add(args);

				Caller.Click(label);
				Assert.True(tree.Visible);
				Assert.Equal(0, form.Controls.GetChildIndex(treeView));
				Assert.True(treeView.Focused);
				treeView.SelectedNode = asia;

				Assert.False(tree.Visible);
				Assert.Equal("Asia", label.Text);
				Assert.Same(asia, label.Tag);
				DropdownContentChangeArgs change = Assert.Single(_changes);
				Assert.Equal("Asia", change.Text);
				Assert.Same(asia, change.Tag);

				Caller.Click(label);
				label.Focus();
				Caller.Click(label);
				Assert.False(tree.Visible);

				Caller.Click(label);
				other.Focus();
				Application.DoEvents();
				Assert.False(tree.Visible);
			}
		}

		[Fact]
		public void DecoratedDropdown_PlacesTheImageTopRightAndKeepsTextClearOfBoth()
		{
			DecoratedDropdown label = new DecoratedDropdown();
			label.SetBounds(0, 0, 150, 30);
			label.Text = "A text far too long to fit beside both images";
			label.DecoratingImage = Caller.Decoration();
			label.DecorationAlignment = DecorationAlignment.VerticalTop | DecorationAlignment.HorizontalRight;
			using (Caller.Show(label))
			{
				Assert.Equal(new Rectangle(138, 4, 8, 8), Caller.Ink(label, Caller.IsMark));
				Assert.Equal(Rectangle.Empty, Caller.Ink(label, Caller.IsKey));
				Assert.True(Caller.Text(label).Right <= 122);
			}
		}

		[Fact]
		public void DecoratedDropdown_ImageListPicksTheFirstImageAndLeftTextFollowsIt()
		{
			DecoratedDropdown label = new DecoratedDropdown();
			label.SetBounds(0, 0, 150, 30);
			label.Text = "Europe";
			// A list with no images yet leaves the default index 0 for later.
			label.ImageList = new ImageList();
			label.ImageList = Caller.Images();
			label.ImageListIndex = -1;
			using (Caller.Show(label))
			{
				Assert.Equal(new Rectangle(4, 11, 8, 8), Caller.Ink(label, Caller.IsMark));
				Assert.True(Caller.Text(label).Left >= 16);
			}
		}
	}
}
