/*
 * Makes a status-strip label usable with Windows Forms data binding by implementing
 * IBindableComponent, and creates its binding context and binding collection lazily on first read.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LanroVik.Common
{
  /// <summary>
  /// A Standard off the shelf ToolStripStatusLabel implemented as Bindable
  /// </summary>
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.StatusStrip)]
  public class BindableToolStripStatusLabel : ToolStripStatusLabel, IBindableComponent
  {
    private BindingContext _context;
    public BindingContext BindingContext
    {
      get
      {
        if (this._context == null)
        {
          // Created on first read, so a label that is never bound holds no context; setting null
          // through the setter makes the next read build a fresh one.
          this._context = new BindingContext();
        }
        return this._context;
      }
      set
      {
        this._context = value;
      }
    }
    private ControlBindingsCollection _bindings;
    public ControlBindingsCollection DataBindings
    {
      get
      {
        if (this._bindings == null)
        {
          this._bindings = new ControlBindingsCollection(this);
        }
        return this._bindings;
      }
      set
      {
        this._bindings = value;
      }
    }
  }
}
