// Stand-in for Decal's wrappers: the world filter, whose events only the game's server raises,
// the button wrapper, and the event-args types that the plug-in names.
using System;

#pragma warning disable 67
namespace Decal.Adapter.Wrappers
{
    /// <summary>
    /// This is empty in this stub, while Decal's ButtonWrapper lets a plug-in read and change its
    /// button, such as its text.
    /// </summary>
    public class ButtonWrapper { }

    public class WorldFilter
    {
        public event EventHandler<ResetTradeEventArgs> ResetTrade;
        public event EventHandler<ReleaseObjectEventArgs> ReleaseObject;
        public event EventHandler<MoveObjectEventArgs> MoveObject;
        public event EventHandler<FailToAddTradeItemEventArgs> FailToAddTradeItem;
        public event EventHandler<EnterTradeEventArgs> EnterTrade;
        public event EventHandler<EndTradeEventArgs> EndTrade;
        public event EventHandler<DeclineTradeEventArgs> DeclineTrade;
        public event EventHandler<CreateObjectEventArgs> CreateObject;
        public event EventHandler<ChangeObjectEventArgs> ChangeObject;
        public event EventHandler<ApproachVendorEventArgs> ApproachVendor;
        public event EventHandler<AddTradeItemEventArgs> AddTradeItem;
        public event EventHandler<AcceptTradeEventArgs> AcceptTrade;
        public event EventHandler ReleaseDone;
        public event EventHandler FailToCompleteTrade;
    }

    /// <summary>
    /// These args carry no data in this stub, unlike Decal's, which give the object, trade or
    /// player values of each event.
    /// </summary>
    public class ResetTradeEventArgs : EventArgs { }
    public class ReleaseObjectEventArgs : EventArgs { }
    public class MoveObjectEventArgs : EventArgs { }
    public class FailToAddTradeItemEventArgs : EventArgs { }
    public class EnterTradeEventArgs : EventArgs { }
    public class EndTradeEventArgs : EventArgs { }
    public class DeclineTradeEventArgs : EventArgs { }
    public class CreateObjectEventArgs : EventArgs { }
    public class ChangeObjectEventArgs : EventArgs { }
    public class ApproachVendorEventArgs : EventArgs { }
    public class AddTradeItemEventArgs : EventArgs { }
    public class AcceptTradeEventArgs : EventArgs { }
    public class SpellCastEventArgs : EventArgs { }
    public class ChangeEnchantmentsEventArgs : EventArgs { }
    public class ChangeFellowshipEventArgs : EventArgs { }
    public class ChangePlayerEventArgs : EventArgs { }
    public class ChangePortalModeEventArgs : EventArgs { }
    public class SettingsEventArgs : EventArgs { }
    public class ChangeShortcutEventArgs : EventArgs { }
    public class ChangeSpellbarEventArgs : EventArgs { }
    public class ChangeVitalEventArgs : EventArgs { }
    public class ChangeExperienceEventArgs : EventArgs { }
    public class DeathEventArgs : EventArgs { }
    public class LoginEventArgs : EventArgs { }
    public class LogoffEventArgs : EventArgs { }
    public class SpellbookEventArgs : EventArgs { }
    public class StatusMessageEventArgs : EventArgs { }
}
