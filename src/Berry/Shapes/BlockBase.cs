using MEC;
using System.Collections.Generic;

namespace Berry.Shapes
{
    public abstract class BlockBase : IBlock
    {
        // While the block stands, the chip under it keeps its gravity off.
        public IEnumerator<float> CheckChipStates()
        {
            while (true)
            {
                if (slot && slot.chip)
                {
                    slot.chip.gravity = false;
                }
                yield return Timing.WaitForSeconds(0.1f);
            }
        }

        // The block leaves its slot: the chip and the slot get their gravity back.
        public void DestroySelf()
        {
            if (slot && slot.chip)
            {
                slot.chip.gravity = slot.chip.logic.Gravity;
            }
            slot = null;
        }
    }
}
