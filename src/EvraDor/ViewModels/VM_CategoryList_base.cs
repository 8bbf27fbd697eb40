/*
 * Tree node view model for a three-level category hierarchy, where Level says whether a node is
 * L1, L2 or L3. Nodes link to their children through Children and back to their parent through
 * Parent, and AddChild sets both links together. SetSelectedExpanded walks those Parent links to
 * move selection and expansion from the previously selected node to this one. It clears the old
 * node and those of its ancestors that this node does not share. DeExpandChildrens collapses a
 * subtree. IsExpanded and IsSelected also announce Style and Name, so bound visuals re-read them
 * when the state changes.
 */
using EvraDor.E;
using System.Collections.ObjectModel;
using static System.Net.Mime.MediaTypeNames;

namespace EvraDor.ViewModels
{
    using PRITENIX;
    using System.Runtime.CompilerServices;
    using System.Text.Json.Serialization;

    public class VM_CategoryList_base : VM_base
    {
        #region Level

        private EvraDor.E.CategoryLevel _Level;
        /// <summary>
        /// Level decides which branch of SetSelectedExpanded runs and how many Parent steps it
        /// takes. An L2 node must have a Parent, and an L3 node must have a Parent that has its own
        /// Parent, or that method throws on the missing link.
        /// </summary>
        public virtual EvraDor.E.CategoryLevel Level
        {
            get => _Level;
            set => SetProperty(ref _Level, value);
        }
        #endregion

        #region BannerFilePath_BasedOnDataID

        private string _BannerFilePath_BasedOnDataID;
        public string BannerFilePath_BasedOnDataID
        {
            get => _BannerFilePath_BasedOnDataID;
            set
            {
                // The ordinal comparison means only a character-for-character change raises
                // PropertyChanged. Assigning the same text again is silent.
                if (!string.Equals(_BannerFilePath_BasedOnDataID, value, System.StringComparison.Ordinal))
                {
                    _BannerFilePath_BasedOnDataID = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region id
        private int _id;
        public int id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        #endregion

        #region stringorder
        private string _stringorder;
        public string stringorder
        {
            get => _stringorder;
            set
            {
                // Same ordinal change check as BannerFilePath_BasedOnDataID, so equal text raises
                // nothing.
                if (!string.Equals(_stringorder, value, System.StringComparison.Ordinal))
                {
                    _stringorder = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region order
        private int _order;
        public int order
        {
            get => _order;
            set => SetProperty(ref _order, value);
        }
        #endregion
        #region Name
        private string _Name;
        public string Name
        {
            get => _Name;
            set
            {
                if (!string.Equals(_Name, value, System.StringComparison.Ordinal))
                {
                    _Name = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region SetSelectedExpanded
        /// <summary>
        /// Nodes are compared by id, not by reference. When _oldbase is null or has this node's id,
        /// nothing changes, not even this node's own flags. Otherwise the old node and the
        /// ancestors it does not share with this node are deselected and collapsed, and then this
        /// node is selected and expanded.
        /// </summary>
        public void SetSelectedExpanded(VM_CategoryList_base _oldbase)
        {
            if (!Equals(_oldbase, null) && _oldbase.id != this.id)
            {
                switch (_oldbase.Level)
                {
                    // The old node is top level. Moving to another L1 clears it. Moving to any L3
                    // leaves it untouched.
                    case EvraDor.E.CategoryLevel.L1:
                        switch (this.Level)
                        {
                            case EvraDor.E.CategoryLevel.L1:
                                _oldbase.IsSelected = false;
                                _oldbase.IsExpanded = false;
                                break;
                            case EvraDor.E.CategoryLevel.L2:
                                // Example: the old node is L1 id 5 and this L2's parent is id 7.
                                // Node 5 is cleared and node 7 is opened so the new branch shows.
                                // If the parent id were 5, the old node would stay selected and
                                // expanded.
                                if (this.Parent.id != _oldbase.id)
                                {
                                    _oldbase.IsSelected = false;
                                    _oldbase.IsExpanded = false;
                                    this.Parent.IsSelected = true;
                                    this.Parent.IsExpanded = true;
                                }
                                break;
                            case EvraDor.E.CategoryLevel.L3:
                                break;
                        }
                        break;
                    case EvraDor.E.CategoryLevel.L2:
                        switch (this.Level)
                        {
                            case EvraDor.E.CategoryLevel.L1:
                                _oldbase.IsSelected = false;
                                _oldbase.IsExpanded = false;
                                // The old parent stays open when it is the L1 node now being
                                // selected.
                                if (_oldbase.Parent.id != this.id)
                                {
                                    _oldbase.Parent.IsSelected = false;
                                    _oldbase.Parent.IsExpanded = false;
                                }
                                break;
                            case EvraDor.E.CategoryLevel.L2:
                                // Only a sibling under the same parent is cleared. An L2 under
                                // another L1 keeps its flags.
                                if (_oldbase.Parent.id == this.Parent.id)
                                {
                                    _oldbase.IsSelected = false;
                                    _oldbase.IsExpanded = false;
                                }
                                break;
                            case EvraDor.E.CategoryLevel.L3:
                                // Selecting a child of the old L2 keeps that L2 open. Otherwise
                                // the old L2 is cleared, and so is its parent, unless that parent
                                // is also this node's grandparent.
                                if (_oldbase.id != this.Parent.id)
                                {
                                    _oldbase.IsSelected = false;
                                    _oldbase.IsExpanded = false;
                                    if (_oldbase.Parent.id != this.Parent.Parent.id)
                                    {
                                        _oldbase.Parent.IsSelected = false;
                                        _oldbase.Parent.IsExpanded = false;
                                    }
                                }
                                break;
                        }
                        break;
                    case EvraDor.E.CategoryLevel.L3:
                        switch (this.Level)
                        {
                            case EvraDor.E.CategoryLevel.L1:
                                _oldbase.IsSelected = false;
                                _oldbase.IsExpanded = false;
                                _oldbase.Parent.IsSelected = false;
                                _oldbase.Parent.IsExpanded = false;
                                // All three levels of the old branch are cleared, except that the
                                // top ancestor stays when it is the node being selected.
                                if (_oldbase.Parent.Parent.id != this.id)
                                {
                                    _oldbase.Parent.Parent.IsSelected = false;
                                    _oldbase.Parent.Parent.IsExpanded = false;
                                }
                                break;
                            case EvraDor.E.CategoryLevel.L2:
                                // Example: the old L3 path is 1>4>9 and this L2 has parent 1. The
                                // old grandparent 1 equals parent 1, so nodes 9 and 4 are cleared
                                // and node 1 stays. With parent 2 instead, nothing in the old
                                // branch is cleared.
                                if (_oldbase.Parent.Parent.id == this.Parent.id)
                                {
                                    _oldbase.IsSelected = false;
                                    _oldbase.IsExpanded = false;
                                    _oldbase.Parent.IsSelected = false;
                                    _oldbase.Parent.IsExpanded = false;
                                }
                                break;
                            case EvraDor.E.CategoryLevel.L3:
                                // Only a sibling L3 under the same parent is cleared.
                                if (_oldbase.Parent.id == this.Parent.id)
                                {
                                    _oldbase.IsSelected = false;
                                    _oldbase.IsExpanded = false;
                                }
                                break;
                        }
                        break;
                }
                // Runs for every non-null old node with a different id, whichever case matched
                // above.
                this.IsSelected = true;
                this.IsExpanded = true;
            }
        }
        #endregion

        #region Children
        private readonly ObservableCollection<VM_CategoryList_base> _children = new ObservableCollection<VM_CategoryList_base>();
        public ObservableCollection<VM_CategoryList_base> Children => _children;
        /// <summary>
        /// True only when Children holds exactly one item and that item is the shared DummyChild
        /// instance, compared by reference. A real child with equal data does not count.
        /// </summary>
        public bool HasDummyChild => this.Children?.Count == 1 && ReferenceEquals(this.Children?[0], DummyChild);
        #endregion

        #region isExpanded
        /// <summary>
        /// One static placeholder instance, shared by all nodes, that HasDummyChild compares
        /// against.
        /// </summary>
        private static readonly VM_CategoryList_base DummyChild = new VM_CategoryList_base();
        private bool _isExpanded;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // Style and Name are announced too, so bindings that depend on expansion state
                // refresh. Setting the current value raises nothing.
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged(nameof(IsExpanded));
                    OnPropertyChanged(nameof(Style));
                    OnPropertyChanged(nameof(Name));

                }
            }
        }
        #endregion

        #region isSelected
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Same pattern as IsExpanded: IsSelected, Style and Name are announced only on a
                // real change.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                    OnPropertyChanged(nameof(Style));
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        #endregion

        #region LoadChildren
        /// <summary>
        /// Empty in this class. A derived class can override it to fill Children.
        /// </summary>
        protected virtual void LoadChildren() { }
        #endregion

        #region AddChild
        /// <summary>
        /// AddChild is the only code here that sets the Parent link that SetSelectedExpanded walks.
        /// It neither checks for duplicates nor removes the child from a former parent. Adding a
        /// node twice lists it twice, and its Parent points at the last caller.
        /// </summary>
        public void AddChild(VM_CategoryList_base child)
        {
            _children.Add(child);
            child._parent = this;
        }
        #endregion

        #region Parent break recursion
        private VM_CategoryList_base _parent;
        /// <summary>
        /// Read-only, so the parent can change only through AddChild.
        /// </summary>
        public VM_CategoryList_base Parent => _parent;
        #endregion

        #region DeExpandChildrens
        /// <summary>
        /// Collapses descendants depth first: each expanded child collapses its own expanded
        /// children before itself. Collapsed children are not descended into, and this node's own
        /// IsExpanded is left as it is.
        /// </summary>
        public void DeExpandChildrens()
        {
            foreach (VM_CategoryList_base item in Children)
            {
                if (!Equals(item, null) && item.IsExpanded)
                {
                    item.DeExpandChildrens();
                    item.IsExpanded = false;
                }
            }
        }
        #endregion

        #region Style
        /// <summary>
        /// Fixed at L3 here with no setter. IsExpanded and IsSelected raise its change notice, so
        /// an override that computes it from those flags is read again.
        /// </summary>
        public virtual EvraDor.E.CategoryStyle Style { get; } = EvraDor.E.CategoryStyle.L3;
        #endregion
    }
}
