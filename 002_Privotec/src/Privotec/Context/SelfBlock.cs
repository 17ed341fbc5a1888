/*
 * Wraps one user-defined Block and forwards every list edit (update, add, delete, reorder, read)
 * to the shared block stock manager, keyed by the block's id. Each single-security method wraps
 * its argument in a one-element list and calls the batch form. The security group is built over
 * GetSecurities as its source, so its contents come from the stock manager's list for this block
 * id.
 */
using Privotec.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Core.Extension;
using Privotec.Sdk;

namespace Privotec.Context
{
    internal class SelfBlock : ISelfBlock, IUserDefinedBlock
    {
        public SelfBlock(Block block)
        {
            Block = block;
            // A method group is passed rather than a snapshot, so the group reads through
            // GetSecurities instead of copying the list at construction.
            SecurityGroup = new UserDefinedSecurityGroup(GetSecurities);
        }

        public event Action SecurityListChanged;

        public Block Block
        {
            get; private set;
        }

        /// <summary>
        /// Read from BlockStockManager.current on every access, so each call reaches whichever
        /// instance is current at that moment.
        /// </summary>
        private static BlockStockManager _blockStock
        {
            get
            {
                return BlockStockManager.current;
            }
        }

        public IReadOnlySecurityGroup SecurityGroup { get; private set; }

        /// <summary>
        /// Settable separately from Block; GetBlocks in the manager fills it from the server's
        /// block name.
        /// </summary>
        public string BlockName { get; set; }

        public void UpdateSecurities(IEnumerable<Security> securities)
        {
            _blockStock.UpdateSecuriesToBlock(Block.id, securities.ToList());
        }

        public void AddSecurities(IEnumerable<Security> securities)
        {
            _blockStock.AddSecurityToBlock(Block.id, securities.ToList());
        }

        public void AddSecurity(Security security)
        {
            AddSecurities(new List<Security>() { security });
        }

        public void DeleteSecurities(IEnumerable<Security> securities)
        {
            _blockStock.DelSecurityToBlock(Block.id, securities.ToList());
        }

        public void DeleteSecurity(Security security)
        {
            DeleteSecurities(new List<Security>() { security });
        }

        public void MoveSecuritiesToTop(IEnumerable<Security> securities)
        {
            _blockStock.ChangeSecuritiesToTop(Block.id, securities.ToList());
        }

        public void MoveSecuritiesToBottom(IEnumerable<Security> securities)
        {
            _blockStock.ChangeSecuritiesToDown(Block.id, securities.ToList());
        }

        /// <summary>
        /// Note the argument order: the stock manager takes the reference security before the
        /// security being moved.
        /// </summary>
        public void MoveSecuritiesAfter(Security security, Security refSecurity)
        {
            _blockStock.MoveSecurityAfter(Block.id, refSecurity, security);
        }

        /// <summary>
        /// Same swapped argument order as MoveSecuritiesAfter when calling the stock manager.
        /// </summary>
        public void MoveSecuritiesBefore(Security security, Security refSecurity)
        {
            _blockStock.MoveSecurityBefore(Block.id, refSecurity, security);
        }

        public List<Security> GetSecurities()
        {
            return _blockStock.GetBlockSecurities(Block.id);
        }
    }
}
