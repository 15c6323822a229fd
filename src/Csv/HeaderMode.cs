/*
 * Says whether CSV data starts with a header row or not.
 */
using UnityEngine;
using BitBenderGames;

namespace Csv
{
    public enum HeaderMode
    {
        HeaderPresent, HeaderAbsent
    }
}
