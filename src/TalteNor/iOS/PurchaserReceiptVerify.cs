/*
 * Keeps the receipt string passed to its constructor.
 */
using UnityEngine;

namespace TalteNor.iOS
{
    public class PurchaserReceiptVerify
    {
        string m_Receipt;

        public PurchaserReceiptVerify(string receipt)
        {
            m_Receipt = receipt;
        }
    }
}
