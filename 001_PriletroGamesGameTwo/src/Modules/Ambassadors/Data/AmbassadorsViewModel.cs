/*
 * Holds the selected ambassador as one AmbassadorTypes value, with a setter that passes the
 * property name and the backing field by reference to the base SetProperty.
 */
using UnityEngine;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.Ambassadors.Data
{
  public class AmbassadorsViewModel : BaseViewModel
  {
    private AmbassadorTypes _ambassador;

    public AmbassadorsViewModel()
    {
    }

    public AmbassadorTypes Ambassador { get { return _ambassador; } set { base.SetProperty(nameof(Ambassador), ref _ambassador, value); } }

  }
}
