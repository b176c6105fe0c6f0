/*
 * Declares a delegate type that takes one bool flag and returns nothing.
 */
using System.Windows.Forms;

using System.Resources;
using Norvavan.Tools;

namespace Norvavan.Con2_5
{
  public delegate void Callback(bool enable);
}
