/*
 * A selectable buy or sell choice on one side of a TShapeTickEntity row, with a fixed direction, a
 * back-reference to its row and a replaceable quote. Choosed is nullable and starts false, and
 * every assignment is announced, even an unchanged one.
 */
namespace BriviVik.Modules.Entities.Option
{
    public class CheckableWrappedTick : ObservableEntity
    {
        public TShapeTickEntity Parent { get; }

        public TickDeepLevelEntity ExternWrappedTick { get; set; }

        public ChooseBuySellType Direct { get; }

        private bool? choosed = false;
        public bool? Choosed
        {
            get => choosed;
            set
            {
                choosed = value;
                RaisePropertyChanged(nameof(Choosed));
            }
        }

        public CheckableWrappedTick(TShapeTickEntity tsTick, TickDeepLevelEntity dependencyWrapped, ChooseBuySellType direct)
        {
            ExternWrappedTick = dependencyWrapped;
            Parent = tsTick;
            Direct = direct;
        }
    }
}
