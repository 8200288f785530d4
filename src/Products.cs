/*
 * Serializable pair of a product id and an integer product type.
 */
using System;

[Serializable]
public class Products
{
	public string id;
	public int productType;

	public Products(string p_id, int p_productType)
	{
		id = p_id;
		productType = p_productType;
	}
}
