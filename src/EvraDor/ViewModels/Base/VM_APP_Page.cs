/*
 * Exposes a product list as a ListCollectionView and implements the base class's search hooks by
 * setting or clearing that view's Filter. A non-empty Fulltext keeps products whose Name matches
 * it through ComplexContains, ignoring case under the current culture. An empty or null Fulltext,
 * or a reset, removes the filter, and nothing happens while the view is null.
 */
#region USINGS
using System;
using System.Threading.Tasks;
using System.Windows.Data;
#endregion
namespace EvraDor.ViewModels;
public class VM_APP_page : VM_APP_base
{
	private ListCollectionView? _OC_ProductsView;

	public ListCollectionView? OC_ProductsView
	{
		get => _OC_ProductsView;
		private set
		{
			if (Equals(_OC_ProductsView, value))
				return;
			_OC_ProductsView = value;
			OnPropertyChanged(nameof(OC_ProductsView));
		}
	}
	protected override Task _Search_Execute()
    {
	    if (!Equals(OC_ProductsView, null))
	    {
		    if (Fulltext != null && Fulltext.Length > 0)
		    {
			    // Each item is cast to VM_eis_product, so the view may only hold that type; the
			    // lambda reads Fulltext each time the view refilters, not once when the filter is
			    // assigned.
			    OC_ProductsView.Filter = (object item) =>
				    ((EvraDor.Synchronizator.Models.VM_eis_product)item).Name.ComplexContains(Fulltext, StringComparison.CurrentCultureIgnoreCase);
		    }
		    else
		    {
			    OC_ProductsView.Filter = null;
		    }
	    }
	    return Task.CompletedTask;
    }
    protected override Task _Search_Reset()
    {
	    if (!Equals(OC_ProductsView, null))
		    OC_ProductsView.Filter = null;
	    return Task.CompletedTask;
    }

	public override async Task Dev1CommandAsync()
    {

		ReFill();
		await Task.Delay(1);
    }


	public void ReFill()
	{
	}
}
