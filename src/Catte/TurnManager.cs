/*
 * Tracks whose turn it is among a fixed number of seats and moves forward or back around the table
 * with modulo arithmetic. Forward moves and LastTurn skip every seat for which the Enviroment's
 * IsGucTung returns true, but neither GetPrevTurn overload skips any seat. Only NextTurn and
 * SetNextTurn change the stored turn; the other methods only compute a seat and return it.
 */
using UnityEngine;

namespace Catte
{
    public class TurnManager
    {
        private int _soNguoiChoi;
        private int _nguoiChoiDauTien;
        private int _currentTurn;
        private Enviroment _enviroment;

        public TurnManager(Enviroment enviroment,int soNguoiChoi, int nguoiChoiDauTien)
        {
            _enviroment = enviroment;
            _soNguoiChoi = soNguoiChoi;
            _nguoiChoiDauTien = nguoiChoiDauTien;
            _currentTurn = nguoiChoiDauTien;
        }

        /// <summary>
        /// Example with 4 seats, stored turn 3 and seat 0 skipped: 3 goes to 0, which is skipped,
        /// then to 1, so 1 is stored and returned.
        /// </summary>
        public int NextTurn()
        {
            do
            {
                _currentTurn = (_currentTurn + 1) % _soNguoiChoi;
            } while (_enviroment.IsGucTung(_currentTurn));

            return _currentTurn;
        }

        public int LastTurn(int cur)
        {
            do
            {
                // Adding SoNguoiChoi - 1 before the modulo steps back one seat without going
                // negative: with 4 players, seat 0 becomes (0 + 3) % 4 = 3. The seat count comes
                // from GetThongSoVanBai, not from the constructor's value.
                cur = (cur + _enviroment.GetThongSoVanBai.SoNguoiChoi - 1) % _enviroment.GetThongSoVanBai.SoNguoiChoi;
            } while (_enviroment.IsGucTung(cur));
            return cur;
        }

        public int SetNextTurn(int nextTurn)
        {
            _currentTurn = nextTurn;
            return _currentTurn;
        }

        public int GetPrevTurn(int luotHienTai)
        {
            // Steps back exactly one seat and, unlike LastTurn, does not skip IsGucTung seats.
            int prevTurn = (luotHienTai + _soNguoiChoi - 1) % _soNguoiChoi;
            return prevTurn;
        }

        public int GetNextTurn(int ofTurn)
        {
            // Same walk as NextTurn, but it starts from the given seat and leaves the stored turn
            // untouched.
            int nextTurn = ofTurn;
            do
            {
                nextTurn = (nextTurn + 1) % _soNguoiChoi;
            } while (_enviroment.IsGucTung(nextTurn));
            return nextTurn;
        }

        public int GetPrevTurn()
        {
            int prevTurn = (_currentTurn + _soNguoiChoi - 1) % _soNguoiChoi;
            return prevTurn;
        }

        public int GetNextTurn()
        {
            int nextTurn = _currentTurn;
            do
            {
                nextTurn = (nextTurn + 1) % _soNguoiChoi;
            } while (_enviroment.IsGucTung(nextTurn));
            return nextTurn;
        }

        public int GetCurrentTurn()
        {
            return _currentTurn;
        }
    }
}
