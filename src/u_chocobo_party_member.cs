/*
 * Builds a party member whose character comes from a data dictionary and whose five item keys
 * start null; convertToMemoriaSet resolves those keys through ChocoboCommon.ItemData into an item
 * list.
 */
using System.Collections.Generic;

public class u_chocobo_party_member {
	public u_chocobo_party_member(
		Dictionary<string, object> data
	) {
		Memoria = new u_character( data );

		Item = new string[5];
	}
	public u_character Memoria { get; set; }

	public string[] Item { get; set; }

	public MenuCommon.MemoriaSet convertToMemoriaSet() {
		MenuCommon.MemoriaSet result = new MenuCommon.MemoriaSet();
		result.Memoria = Memoria;
		for( int i = 0; i < 5; ++i ) {
			u_item item = null;
			if( !string.IsNullOrEmpty( Item[ i ] ) &&
				ChocoboCommon.ItemData.ContainsKey( Item[ i ] )
			) {
				item = new u_item( ChocoboCommon.ItemData[ Item[ i ] ] );
				item.EquipSlot = i;
			}
			// Null is added for empty or unknown keys, so each list position still matches its
			// slot.
			result.Item.Add( item );
		}
		return result;
	}
}
