/*
 * Keeps checkbox state and fonts consistent across a WinForms tree: checking a node pushes its
 * Checked state to every descendant and then recomputes each ancestor up to the root. A checked
 * ancestor drawn in the bold font means some of its children are not fully checked. Two shared
 * static fonts encode that state and are created when a call finds a TreeView. The overloads
 * taking dictionaries do the same walk, but read children from a hidden-node list and write parent
 * state to a mapped real node, both looked up by the node's Tag text. The last two methods read
 * the result back as Tags or as leaves.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.Common
{
  public static class TreeNodeHelper
  {
    /// <summary>
    /// Shared by every tree this helper touches; each font is created only while it is still null,
    /// from the first TreeView seen, so a later tree with another font still gets these.
    /// </summary>
    public static Font NodeFontNormal;
    public static Font NodeFontBold;
    public static void CheckTreeNode(this TreeNode node)
    {
      //先检查node.TreeView是否为空
      if (node.TreeView != null)
      {
        if (NodeFontNormal == null)
        {
          NodeFontNormal = new Font(node.TreeView.Font, FontStyle.Regular);
        }
        if (NodeFontBold == null)
        {
          NodeFontBold = new Font(node.TreeView.Font, FontStyle.Bold);
        }
      }
      if (node.NodeFont == null || node.NodeFont.Style != NodeFontNormal.Style)
      {
        // The toggled node itself always ends in the normal font, since its own state is plain
        // checked or unchecked.
        node.NodeFont = NodeFontNormal;
      }
      //检查子节点
      if (node.Nodes.Count > 0)
      {
        CheckTreeNodeChilds(node);
      }
      //检查父节点
      if (node.Parent != null)
      {
        CheckTreeNodeParents(node.Parent);
      }
    }
    public static void CheckTreeNodeChilds(this TreeNode childTreeNode)
    {
      if (childTreeNode == null || childTreeNode.Nodes.Count <= 0) return;
      //节点勾选同步
      foreach (TreeNode node in childTreeNode.Nodes)
      {
        if (node.Checked != childTreeNode.Checked)
        {
          node.Checked = childTreeNode.Checked;
        }
        // After the sync above the child has the parent's Checked value, so a checked parent gives
        // its children the normal font and an unchecked one passes down its own font.
        Font font = node.Checked ? NodeFontNormal : childTreeNode.NodeFont;
        if (node.NodeFont == null || node.NodeFont.Style != font.Style)//子节点可能会存在部分节点没有勾选的情况
        {
          node.NodeFont = font;
        }
        CheckTreeNodeChilds(node);
      }
    }
    public static void CheckTreeNodeParents(this TreeNode parentTreeNode)
    {
      if (parentTreeNode == null) return;
      int countBold = 0;//计数器 用来计算有多少个子节点部分勾选
      int countChecked = 0;//计数器 用来计算有多少个子节点已经被勾选
      for (int i = 0; i < parentTreeNode.Nodes.Count; i++)//遍历母节点的子节点
      {
        TreeNode node = parentTreeNode.Nodes[i];
        // A checked child in bold is itself partly checked, so it counts toward countBold and
        // never toward countChecked, which keeps the parent bold as well.
        if (node != null && node.Checked && node.NodeFont != null && node.NodeFont.Bold)
        {
          countBold++;
        }
        else if (node != null && node.Checked)
        {
          countChecked++;
        }
      }
      int count = parentTreeNode.Nodes != null ? countBold : 0;
      int count1 = parentTreeNode.Nodes != null ? countChecked : 0;
      //修改母节点的颜色和勾选状态
      if (count1 == 0 && count == 0)
      {
        if (parentTreeNode.Checked)
        {
          parentTreeNode.Checked = false;
        }
        if (parentTreeNode.NodeFont == null || parentTreeNode.NodeFont.Style != NodeFontNormal.Style)
        {
          parentTreeNode.NodeFont = NodeFontNormal;
        }
      }
      else if (parentTreeNode.Nodes.Count > count1)
      {
        //没有勾选的子节点仍然存在 但字体与根节点的要做区分 所以最好区分开来
        if (!parentTreeNode.Checked)
        {
          // Example: three children, two fully checked and one unchecked, gives count1 = 2, which
          // is less than 3, so the parent is checked but bold to mark a partial selection.
          parentTreeNode.Checked = true;
        }
        if (parentTreeNode.NodeFont == null || parentTreeNode.NodeFont.Style != NodeFontBold.Style)
        {
          parentTreeNode.NodeFont = NodeFontBold;
        }
      }
      else if (parentTreeNode.Nodes.Count == count1)
      {
        // Every child is fully checked, for example 3 of 3, so the parent is checked in the normal
        // font.
        if (!parentTreeNode.Checked)
        {
          parentTreeNode.Checked = true;
        }
        if (parentTreeNode.NodeFont == null || parentTreeNode.NodeFont.Style != NodeFontNormal.Style)
        {
          parentTreeNode.NodeFont = NodeFontNormal;
        }
      }
      // Repeats the count one level up until Parent is null at the root.
      CheckTreeNodeParents(parentTreeNode.Parent);
    }

    public static void CheckTreeNode(this TreeNode node, ConcurrentDictionary<string, TreeNode> realNodeDic, ConcurrentDictionary<string, SecNode> hiddenNodeDic)
    {
      if (node.TreeView != null || realNodeDic.Count > 0)
      {
        // With no TreeView on the node, the TreeView of the first mapped real node supplies the
        // font.
        TreeView treeView = node.TreeView == null ? realNodeDic.First().Value.TreeView : node.TreeView;
        if (NodeFontNormal == null)
        {
          NodeFontNormal = new Font(treeView.Font, FontStyle.Regular);
        }
        if (NodeFontBold == null)
        {
          NodeFontBold = new Font(treeView.Font, FontStyle.Bold);
        }
      }
      // Set without comparing the current style, unlike the overload above.
      node.NodeFont = NodeFontNormal;
      CheckTreeNodeChilds(node, hiddenNodeDic);
      if (node.Parent != null)
      {
        CheckTreeNodeParents(node.Parent, realNodeDic, hiddenNodeDic);
      }
    }
    public static void CheckTreeNodeChilds(this TreeNode childTreeNode, ConcurrentDictionary<string, SecNode> hiddenNodeDic)
    {
      if (childTreeNode == null) return;
      // The Tag's string form is the key for both dictionaries.
      string key = string.Format("{0}", childTreeNode.Tag);

      // When the node has a hidden-node entry, that list stands in for its visible Nodes; unlike
      // the overload above, children copy the parent's font as it is.
      if (hiddenNodeDic != null && hiddenNodeDic.ContainsKey(key))//存在隐藏节点
      {
        foreach (TreeNode node in hiddenNodeDic[key].Nodes)
        {
          node.Checked = childTreeNode.Checked;
          node.NodeFont = childTreeNode.NodeFont;
          CheckTreeNodeChilds(node, hiddenNodeDic);
        }
      }
      else//不存在隐藏节点
      {
        foreach (TreeNode node in childTreeNode.Nodes)
        {
          node.Checked = childTreeNode.Checked;
          node.NodeFont = childTreeNode.NodeFont;
          CheckTreeNodeChilds(node, hiddenNodeDic);
        }
      }
    }
    public static void CheckTreeNodeParents(this TreeNode parentTreeNode, ConcurrentDictionary<string, TreeNode> realNodeDic, ConcurrentDictionary<string, SecNode> hiddenNodeDic)
    {
      if (parentTreeNode == null) return;
      TreeNode realNode = null;
      string key = string.Format("{0}", parentTreeNode.Tag);
      // Parent state is written to the mapped real node when one exists, and the walk continues
      // from that node's Parent, not from the node passed in.
      if (realNodeDic != null && realNodeDic.ContainsKey(key))
      {
        realNode = realNodeDic[key];
      }
      else
      {
        realNode = parentTreeNode;
      }
      int countBold = 0;//计数器 用来计算有多少个子节点部分勾选
      int countChecked = 0;//计数器 用来计算有多少个子节点已经被勾选
      int count = 0;
      // count comes from whichever list is scanned, so the comparisons below use the hidden list's
      // size when it exists.
      if (hiddenNodeDic != null && hiddenNodeDic.ContainsKey(key))
      {
        List<TreeNode> nodeList = hiddenNodeDic[key].Nodes;
        count = nodeList.Count;
        for (int i = 0; i < count; i++)//遍历母节点的子节点
        {
          TreeNode node = nodeList[i];
          if (node != null && node.Checked && node.NodeFont != null && node.NodeFont.Bold)
          {
            countBold++;
          }
          else if (node != null && node.Checked)
          {
            countChecked++;
          }
        }
      }
      else
      {
        count = parentTreeNode.Nodes.Count;
        for (int i = 0; i < count; i++)
        {
          TreeNode node = parentTreeNode.Nodes[i];
          if (node != null && node.Checked && node.NodeFont != null && node.NodeFont.Bold)
          {
            countBold++;
          }
          else if (node != null && node.Checked)
          {
            countChecked++;
          }
        }
      }
      //修改母节点的颜色和勾选状态
      if (countChecked == 0 && countBold == 0)
      {
        realNode.Checked = false;
        realNode.NodeFont = NodeFontNormal;
      }
      else if (count > countChecked)
      {
        realNode.Checked = true;
        realNode.NodeFont = NodeFontBold;
      }
      else if (count == countChecked)
      {
        realNode.Checked = true;
        realNode.NodeFont = NodeFontNormal;
      }
      CheckTreeNodeParents(realNode.Parent, realNodeDic, hiddenNodeDic);
    }
    /// <summary>
    /// Collects Tags of checked nodes. A checked node with a Tag is returned alone when it is a
    /// leaf or, with isonlyParent, when its whole subtree is checked; otherwise the walk goes into
    /// its children. Example: parent P with checked leaves A and B gives [P.Tag] with isonlyParent
    /// and [A.Tag, B.Tag] without it.
    /// </summary>
    public static List<object> GetCheckNodesData(this TreeNode node, bool isonlyParent = false)
    {
      #region 局部方法
      // Assigned null first so the lambda can call itself through the variable.
      Func<TreeNode, bool> isAllChecked = null;
      isAllChecked = item =>
      {
        if (!item.Checked) return false;
        foreach (var subItem in item.Nodes)
        {
          if (!isAllChecked((TreeNode)subItem))
          {
            return false;
          }
        }
        return true;
      };
      #endregion
      List<object> objList = new List<object>();
      if (node.Checked && node.Tag != null)
      {
        //勾选则保存节点的结构信息,并返回(包含根结构的)

        if ((isonlyParent && isAllChecked(node)) || node.Nodes.Count == 0)
        {
          objList.Add(node.Tag);
          return objList;
        }
      }
      if (node.Nodes.Count > 0)
      {
        //遍历子节点，收集勾选节点
        foreach (TreeNode e in node.Nodes)
        {
          objList.AddRange(GetCheckNodesData(e, isonlyParent));
        }
      }
      return objList;
    }
    /// <summary>
    /// Returns the leaves under node in depth-first order, or node itself when it has no children.
    /// </summary>
    public static IEnumerable<TreeNode> GetAllSubNodes(this TreeNode node)
    {
      List<TreeNode> lst = new List<TreeNode>();
      if (node.Nodes.Count == 0)
      {
        lst.Add(node);
      }
      if (node.Nodes.Count > 0)
      {
        foreach (TreeNode n in node.Nodes)
        {
          lst.AddRange(GetAllSubNodes(n));
        }
      }
      return lst;
    }
  }
}
