using System;

/// <summary>
/// Two-argument calls bind here, so ReceiptType stays at its field default, not
/// ReceiptType.PURCHASE.
/// </summary>
[Serializable]
public class ConsumableAmountPair : SerializableKeyValuePair<Consumable, decimal> {
	public ReceiptType ReceiptType;
	public int Scale = 1;

	public ConsumableAmountPair(Consumable key, decimal value) {
		this.Key = key;
		this.Value = value;
	}

	public ConsumableAmountPair(Consumable key, decimal value, int scale = 1, ReceiptType receiptType = ReceiptType.PURCHASE) {
		this.Key = key;
		this.Value = value;
		this.Scale = scale;
		this.ReceiptType = receiptType;
	}
}
