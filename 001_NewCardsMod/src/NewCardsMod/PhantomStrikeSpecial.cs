/*
 * An empty special card behaviour with no triggers of its own.
 */
using UnityEngine;
using DiskCardGame;
using InscryptionAPI.Guid;

namespace NewCardsMod
{
    public class PhantomStrikeSpecial : SpecialCardBehaviour
    {
    }
}
