/*
 * Holds a card-game position as one ulong mask per player, two shared masks, and turn, round and
 * live counters, and links each state to a snapshot of the one before it. Hit snapshots the
 * current state, then changes this same object for one played card and returns it. Undo hands back
 * that snapshot, and FreeAllPreviousState drops the whole chain.
 */
using System;
using UnityEngine;
namespace Catte
{
    [Serializable]
    public class GameState
    {


        public ulong[] m_statePlayers;//vi tri i bang ZERO thi bit do da duoc danh ra hoac nguoi choi do da het bai
        public ulong m_danh;//vi tri i bang 1 la bit da duoc danh
        public ulong m_up;//vi tri i bang 1 la bit da duoc up

        public byte m_player_turn;
        public byte m_round;
        public byte m_live;

        public GameState m_previousState;


        /// <summary>
        /// Clones the mask array so later Hit calls on either object leave the other's hands alone;
        /// m_previousState is shared by reference, so the copy continues the same undo chain.
        /// </summary>
        public GameState(GameState gameState)
        {
            m_statePlayers = gameState.m_statePlayers == null ? null : (ulong[])gameState.m_statePlayers.Clone();
            m_danh = gameState.m_danh;
            m_up = gameState.m_up;
            m_player_turn = gameState.m_player_turn;
            m_round = gameState.m_round;
            m_live = gameState.m_live;
            m_previousState = gameState.m_previousState;
        }
        /// <summary>
        /// Stores the caller's array without copying it, and leaves m_previousState null, so Undo
        /// on a state built here returns null.
        /// </summary>
        public GameState(ulong[] statePlayers, ulong danh, ulong up, byte turn, byte round, byte live)
        {
            m_statePlayers = statePlayers;
            m_danh = danh;
            m_up = up;
            m_player_turn = turn;
            m_round = round;
            m_live = live;

        }


        public GameState Hit(ActionHit actionHit, byte card, byte newTurn, byte round, byte live)
        {
            // The snapshot is taken before any change, so it still holds the card in the player's
            // mask, and its own m_previousState links to the older snapshot.
            m_previousState = new GameState(this);
            m_statePlayers[m_player_turn] = BitsHandle.TurnBitOff(m_statePlayers[m_player_turn], card);
            // Every ActionHit value other than Danh goes to m_up.
            if (actionHit == ActionHit.Danh)
            {
                m_danh = BitsHandle.TurnBitOn(m_danh, card);
            }
            else
            {
                m_up = BitsHandle.TurnBitOn(m_up, card);
            }

            m_player_turn = newTurn;
            m_round = round;
            m_live = live;

            // Returns the mutated object itself, not a new state.
            return this;
        }
        public GameState Undo()
        {

            // This object is not rolled back; the caller must switch to the returned state. For
            // example, after two Hit calls Undo gives the state before the second one.
            return m_previousState;
        }
        public void FreeAllPreviousState()
        {
            // The loop body runs at most once: the recursive call clears the deeper links first,
            // then this link is set to null.
            while (m_previousState != null)
            {
                m_previousState.FreeAllPreviousState();
                m_previousState = null;
            }
        }


    }
}
