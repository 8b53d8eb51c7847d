namespace Belrador.Common.Infrastructure.Constants
{
    /// <summary>
    /// All values are in millilitres, including the two CC constants.
    /// </summary>
    public static class VolumeConstants
    {
        //Belrador Rod Options
        public const double VOLUME_100CC = 97.0;

        //Belrador 8-9 Port Valve; measured using flow rate volume determination procedure
        public const double VOLUME_600CC = 600.0;

        //Belrador Rod Options
        public const double VOLUME_ML_6L_CANISTER = 6000.0;             //Found the described value on the word document specs for Belrador Cans - 18uL assembly

        /// <summary>
        /// Assembly volumes are a few mL and are small next to canister volumes, so they only shift
        /// totals slightly.
        /// </summary>
        public const double VOLUME_ML_ASSEMBLY_1900_CH_1_1_POSITION = 7.0; //Measured  //12uL assembly (align volumes for canons to assembly volumes)

        public const double VOLUME_ML_ASSEMBLY_1900_CH_2_1_POSITION = 4.6;  //Calculations using CC's and Milliliters

        public const double VOLUME_ML_ASSEMBLY_FLOWPROFESSOR_CHAMELEON = 4.2;
        public const double VOLUME_ML_ASSEMBLY_FLOWPROFESSOR_CS1200 = 4.3;

        public const double VOLUME_ML_ASSEMBLY_1900_CH_1_8_Position = 4.1;

        public const double VOLUME_ML_1L_CANISTER = 1000.0;             //Found this described value on the word document specs for Belrador Cans - 3oul assembly
        public const double VOLUME_ML_OTHER_BRAND = 5.4;                //From tech's estimate
        public const double VOLUME_ML_MICRO_QT = 0.2;                   //Guessing this value, no documentation

        //Belrador Rod Options
        public const double VOLUME_ML_450ML_CANISTER = 450.0;           //Found this described value on the word document specs for Belrador Cans - 36uL assembly
        public const double VOLUME_ML_600ML_CANISTER = 600.0;           //Found this described value on the word document specs for Belrador Cans - 36uL assembly
        public const double VOLUME_ML_SUPERLOK_QUARTER_INCH_FITTING_TO_QUARTER_INCH_TUBE = 0.4; //Guessing value, no documentation

        //Belrador Rod Options
        public const double VOLUME_ML_1DOT4L_CANISTER_MASKED = 1400.0;          //Found this described value on the word document specs for Belrador Cans - 113uL assembly
        public const double VOLUME_ML_1DOT4L_CANISTER_TRUE = 1290.0;            //From tech's estimate

        //Belrador Rod Options
        public const double VOLUME_ML_2DOT7L_CANISTER = 2700.0;                 //Found this described value on the word document specs for Belrador Cans - 225uL assembly

        //Belrador Rod Options
        public const double VOLUME_ML_3DOT2L_CANISTER_MASKED = 3200.0;          //Found this described value on the word document specs for Belrador Cans - 250uL assembly
        public const double VOLUME_ML_3DOT2L_CANISTER_TRUE = 3000.0;            //From tech's estimate
        public const double VOLUME_ML_3DOT2L_CANISTER_ACTUAL = 2890.0;          //Internal to Belrador 2/20/17

        //Belrador Rod Options
        public const double VOLUME_ML_15L_CANISTER = 15000.0;           //Belrador changing value to 15,000mL as of 2/2/16, was 16000ml
    }
}
