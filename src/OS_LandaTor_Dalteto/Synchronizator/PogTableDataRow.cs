
namespace OS_LandaTor_Dalteto.Synchronizator;

/// <summary>
/// PogTableDataRow je řádek dat v Pog souborech, je převáděn do filtru nad objekt se stejnec camelem
/// </summary>
public class PogTableDataRow
{
	/// <summary>
	/// udržuje informace o aktuální hodnotě řádku. Celý řádek se vždy nemusí převést na plný objekt, súam jsou umístěny hodnoty do tohoto dictionary.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, string> ColumnValues = new System.Collections.Generic.Dictionary<int, string>();

	/// <summary>
	/// The first value for a column id is kept. A repeated id reports -18 and is not added.
	/// </summary>
	public void AddColumn(int _id, string _value)
	{
		if (ColumnValues.ContainsKey(_id) == false)
		{
			ColumnValues.Add(_id, _value);
		}
		else
		{
			ErrorCodes.RaiseExeption(-18, "Pokud pridat sloupec, ktery jiz existuje");
		}
	}
}
