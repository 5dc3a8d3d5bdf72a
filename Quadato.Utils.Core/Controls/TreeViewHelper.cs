using System;
using System.Windows.Forms;


namespace Quadato.Utils.Core.Controls
  {
  //<summary>Small helper for handling tree views.</summary>
  public static class TreeViewHelper
    {
    //<summary>Workaround for horisontal scroll bar of the tree views.</summary>
    public static void AssertNoHScrollBar( TreeView treeView )
      {
      if ( treeView == null ) { throw new ArgumentNullException("treeView");}
      // Adding one very wide node and removing it straight away leaves no node behind.
      TreeNode root = treeView.Nodes.Add( 
        "*******************************************************************************************" );
      root.Remove();
      }
    }
  }
