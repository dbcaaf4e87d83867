/*
 * Transfers billboard GPIO settings between the database's GPIO array and pairs of drop-down
 * parameters. Each GPIO has an initial-state parameter followed by a drive-mode parameter.
 */
using SyriRel.DOMObjects;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    public class CyBbGpioConfiguration : CyConfigNode
    {
        public CyBbGpioConfiguration(CyConfigNodeXml input)
            : base(input)
        {

        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            if (dataBase.bbGpioConfig.gpios == null)
            {
                return;
            }
            foreach (CyGpioDb gpio in dataBase.bbGpioConfig.gpios)
            {
                // Parameters are looked up by names built from the stored _index, so index 3 fills
                // gpio_3_init and gpio_3_mode.
                DropParam("gpio_" + gpio._index + "_init").Selected = gpio.initialState;
                DropParam("gpio_" + gpio._index + "_mode").Selected = gpio.driveMode;
            }
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            List<CyGpioDb> gpios = new List<CyGpioDb>();
            //BB GPIO Configuration
            for (int i = 0; i < parameters.Count; i = i + 2)
            {
                // Parameters are walked two at a time, so pair i and i+1 belongs to GPIO i/2; for
                // example, parameters 4 and 5 become GPIO 2. A pair is left out of the rebuilt
                // array when its init parameter is not displayed.
                if (parameters[i].displayable == "2")
                {
                    CyGpioDb gpio = new CyGpioDb();
                    gpio.index = (byte)(i / 2);
                    gpio.initialState = (byte)(parameters[i] as CyDropParameter).Selected;
                    gpio.driveMode = (byte)(parameters[i + 1] as CyDropParameter).Selected;
                    gpios.Add(gpio);
                }
            }
            //Update xml db
            dataBase.bbGpioConfig.gpios = gpios.ToArray();
        }
    }
}
