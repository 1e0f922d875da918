using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace HARDMonitor
{
    /// <summary>
    /// A <see cref="TreeView"/> whose nodes are checked, unchecked or, when only some of their children are checked, in between.
    /// Each node's image is its check box (the image at <see cref="CheckState"/>'s index; a node without one of its own shows the
    /// tree's <see cref="TreeView.ImageIndex"/>). A click on a node's box toggles it and its children;
    /// <see cref="TreeView.AfterCheck"/> is raised for every node that changes.
    /// </summary>
    public class TriStateTreeView : TreeView
    {
        public enum CheckState
        {
            Checked,
            Unchecked,
            Indeterminate
        }

        public TriStateTreeView()
        {
            ImageList = new ImageList();
            foreach (CheckBoxState cbsState in new CheckBoxState[] { CheckBoxState.CheckedNormal, CheckBoxState.UncheckedNormal, CheckBoxState.MixedNormal })
            {
                Bitmap bmpState = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmpState))
                {
                    CheckBoxRenderer.DrawCheckBox(g, new Point(1, 1), cbsState);
                }
                ImageList.Images.Add(bmpState);
            }
            ImageIndex = SelectedImageIndex = (int)CheckState.Unchecked;
        }

        public CheckState GetChecked(TreeNode node)
        {
            return (CheckState)(node.ImageIndex < 0 ? ImageIndex : node.ImageIndex);
        }

        /// <summary>
        /// Sets the state of a node and its children, then shows in its parents whether all, some or none of their children are checked.
        /// </summary>
        public void SetChecked(TreeNode node, CheckState state)
        {
            ArrayList arlChangedNodes = new ArrayList();
            SetNodeAndChildren(node, state, arlChangedNodes);
            for (TreeNode tnParent = node.Parent; tnParent != null; tnParent = tnParent.Parent)
            {
                CheckState csParentState = GetChecked(tnParent.Nodes[0]);
                foreach (TreeNode tnChild in tnParent.Nodes)
                {
                    if (GetChecked(tnChild) != csParentState)
                        csParentState = CheckState.Indeterminate;
                }
                SetNode(tnParent, csParentState, arlChangedNodes);
            }
            foreach (TreeNode tn in arlChangedNodes)
            {
                OnAfterCheck(new TreeViewEventArgs(tn, TreeViewAction.ByMouse));
            }
        }

        private void SetNode(TreeNode node, CheckState state, ArrayList changedNodes)
        {
            if (GetChecked(node) != state)
            {
                node.ImageIndex = node.SelectedImageIndex = (int)state;
                changedNodes.Add(node);
            }
        }

        private void SetNodeAndChildren(TreeNode node, CheckState state, ArrayList changedNodes)
        {
            SetNode(node, state, changedNodes);
            foreach (TreeNode tnChild in node.Nodes)
            {
                SetNodeAndChildren(tnChild, state, changedNodes);
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            e.Node.SelectedImageIndex = (int)GetChecked(e.Node);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.X < e.Node.Bounds.Left && e.X >= e.Node.Bounds.Left - ImageList.ImageSize.Width - 3)
            {
                SetChecked(e.Node, GetChecked(e.Node) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
            }
        }
    }
}
