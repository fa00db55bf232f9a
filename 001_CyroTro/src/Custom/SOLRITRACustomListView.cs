/*
 * A ListView whose item taps reach subscribers only after the tapped row has played the shared
 * press animation. The constructor hooks the base ItemTapped event. The hiding ItemTapped event
 * collects subscribers, and the wrapper calls them afterwards. The static IsAnimate flag drops any
 * taps that arrive in the meantime.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace CyroTro.Custom
{
    public class SOLRITRACustomListView : ListView
    {
        public SOLRITRACustomListView() : base()
        {
            RowHeight = 80;
            Margin = 0;
            IsProcessing = false;

            // This hook is the only path by which a tap reaches _itemTapped.
            base.ItemTapped += SOLRITRAListView_ItemTapped;
        }

        #region Properties

        private event EventHandler<ItemTappedEventArgs> _itemTapped;

        /// <summary>
        /// Hides ListView.ItemTapped. Code that subscribes through a ListView-typed reference
        /// reaches the base event and is called at once, without the animation.
        /// </summary>
        public new event EventHandler<ItemTappedEventArgs> ItemTapped
        {
            add
            {
                _itemTapped += value;
            }
            remove
            {
                _itemTapped -= value;
            }
        }

        public ITemplatedItemsList<Cell> TemplatedItems
        {
            get
            {
                return ((ITemplatedItemsView<Cell>)this).TemplatedItems;
            }
        }

        public new Cell GetTemplatedItem(object itemData)
        {
            // Matches by reference on each cell's BindingContext. First throws
            // InvalidOperationException when no templated cell holds the item.
            return TemplatedItems.First(p => p.BindingContext == itemData);
        }

        public bool IsProcessing { get; set; }

        #endregion

        #region Events
        async void SOLRITRAListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!SOLRITRACustomAnimateButton.IsAnimate)
            {
                SOLRITRACustomAnimateButton.IsAnimate = true;
                try
                {
                    // A row animates only when there is an ItemTemplate, grouping is off and the
                    // cell is a ViewCell. In every other case the handlers still run, just without
                    // the animation.
                    if (this.ItemTemplate != null && this.IsGroupingEnabled == false)
                    {
                        var tappedItem = this.GetTemplatedItem(e.Item);
                        var viewCell = tappedItem as ViewCell;
                        if (viewCell != null)
                        {
                            await SOLRITRACustomAnimateButton.Execute(viewCell.View);
                        }
                    }
                    if (_itemTapped != null)
                    {
                        _itemTapped(sender, e);
                    }
                }
                finally
                {
                    SOLRITRACustomAnimateButton.IsAnimate = false;
                }
            }
        } 
        #endregion
    }
}
